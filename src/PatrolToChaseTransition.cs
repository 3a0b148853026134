/// <summary>
/// Transition to Chase, registering EnemyNearByCondition with false and HpEscapeCondition with
/// true. That HpEscapeCondition flag is the opposite of the one in PatrolToEscapeTransition.
/// </summary>
public class PatrolToChaseTransition : BaseTransition
{
    public PatrolToChaseTransition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        nextState = fsm.GetState(StateType.Chase);
    }

    public override void OnInit()
    {
        conditions.Add(new EnemyNearByCondition(fsm, false));
        conditions.Add(new HpEscapeCondition(fsm, true));
    }
}
