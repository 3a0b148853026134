/*
 * Transition back to Patrol, guarded by a HasFightTargetCondition constructed with a false flag.
 */
using UnityEngine;

public class EscapeToPatrolTransition : BaseTransition
{
    public EscapeToPatrolTransition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        nextState = fsm.GetState(StateType.Patrol);
    }

    public override void OnInit()
    {
       conditions.Add(new HasFightTargetCondition(fsm,false));
    }
}
