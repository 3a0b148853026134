/// <summary>
/// The fighter has a hostile fighter to fight: one within reach of its first skill. An escaping
/// fighter turns to fight again only once it has run for ESCAPE_TIME, wherever the others are.
/// </summary>
public class HasFightTargetCondition : BaseCondition
{
    public HasFightTargetCondition(FSMComponent fsm, bool isReverse) : base(fsm, isReverse) { }

    public const float ESCAPE_TIME = 3;

    protected override bool Test()
    {
        if (fsm.currentState == StateType.Escape)
        {
            return fsm.stateTime >= ESCAPE_TIME;
        }
        var attack = player.GetComponent<SkillComponent>().getSkillByIndex(0);
        return EnemyWithin(attack.GetSkillConfig().IndicateRange) != null;
    }
}
