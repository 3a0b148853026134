/*
 * Transition to the Patrol state, guarded by a RoleCreateOverCondition that OnInit registers.
 */
using UnityEngine;

public class EnterToPatrolTransition : BaseTransition
{
    public EnterToPatrolTransition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        nextState = fsm.GetState(StateType.Patrol);
    }

    public override void OnInit()
    {
        conditions.Add(new RoleCreateOverCondition(fsm));
    }
    
}
