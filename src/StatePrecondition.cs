using System;
using BehaviorTree;

/// <summary>
/// Holds while the fighter's FSM is in one of the states.
/// </summary>
public class StatePrecondition : BTPrecondition
{
    private StateType[] states;

    public StatePrecondition(params StateType[] states)
    {
        this.states = states;
    }

    public override bool IsTrue(BTWorkingData wData)
    {
        return Array.IndexOf(states, ((AIEntityWorkingData)wData).fsm.currentState) >= 0;
    }
}
