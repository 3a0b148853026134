/*
 * Transition to Escape, registering HpEscapeCondition and HasFightTargetCondition, both
 * constructed with false.
 */
using UnityEngine;

public class PatrolToEscapeTransition : BaseTransition
{
    public PatrolToEscapeTransition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        nextState = fsm.GetState(StateType.Escape);
    }

    public override void OnInit()
    {
        conditions.Add(new HpEscapeCondition(fsm,false));
        conditions.Add(new HasFightTargetCondition(fsm,false));
    }
}
