/*
 * Transition to the Death state, whose only condition, added in OnInit, is a DeathCondition.
 */
using UnityEngine;

public class ToDeathTransition : BaseTransition
{

    public ToDeathTransition(FSMComponent fsmComponent) : base(fsmComponent)
    {
        nextState = fsm.GetState(StateType.Death);
    }

    public override void OnInit()
    {
       conditions.Add(new DeathCondition(fsm));
    }
}
