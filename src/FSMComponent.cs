using System.Collections.Generic;

/// <summary>
/// A computer fighter's states: it enters, patrols, chases an enemy that comes near, escapes when
/// weak, and dies. Each frame the first transition of its state whose conditions all hold moves it
/// on; death is checked from every state. A chase lasts until the fighter is weak.
/// </summary>
public class FSMComponent : IComp
{
    public AIEntityWorkingData workingData;
    public StateType currentState = StateType.Enter;
    // Fight seconds spent in the current state.
    public float stateTime;

    private Dictionary<StateType, List<BaseTransition>> transitions = new Dictionary<StateType, List<BaseTransition>>();
    private BaseTransition toDeath;
    private BaseCondition weak;

    public FSMComponent(AIEntityWorkingData workingData)
    {
        this.workingData = workingData;
        Add(StateType.Enter, new EnterToPatrolTransition(this));
        Add(StateType.Patrol, new PatrolToChaseTransition(this));
        Add(StateType.Patrol, new PatrolToEscapeTransition(this));
        Add(StateType.Escape, new EscapeToPatrolTransition(this));
        toDeath = new ToDeathTransition(this);
        toDeath.OnInit();
        weak = new HpEscapeCondition(this, false);
    }

    private void Add(StateType from, BaseTransition transition)
    {
        if (!transitions.ContainsKey(from))
        {
            transitions.Add(from, new List<BaseTransition>());
        }
        transition.OnInit();
        transitions[from].Add(transition);
    }

    /// <summary>
    /// The FSM's states are the StateType values themselves.
    /// </summary>
    public StateType GetState(StateType type)
    {
        return type;
    }

    public void ChangeState(StateType state)
    {
        currentState = state;
        stateTime = 0;
    }

    public void Update(float delta)
    {
        stateTime += delta;
        if (currentState == StateType.Death)
        {
            return;
        }
        if (toDeath.Check())
        {
            ChangeState(toDeath.nextState);
            return;
        }
        if (currentState == StateType.Chase && weak.Check())
        {
            ChangeState(StateType.Patrol);
            return;
        }
        List<BaseTransition> list;
        if (transitions.TryGetValue(currentState, out list))
        {
            var next = list.Find(t => t.Check());
            if (next != null)
            {
                ChangeState(next.nextState);
            }
        }
    }
}
