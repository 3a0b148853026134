using System.Collections.Generic;

/// <summary>
/// A move of an FSM to nextState, taken when every one of its conditions holds.
/// </summary>
public abstract class BaseTransition
{
    protected FSMComponent fsm;
    protected List<BaseCondition> conditions = new List<BaseCondition>();
    public StateType nextState;

    public BaseTransition(FSMComponent fsmComponent)
    {
        fsm = fsmComponent;
    }

    public abstract void OnInit();

    public bool Check()
    {
        return conditions.TrueForAll(c => c.Check());
    }
}
