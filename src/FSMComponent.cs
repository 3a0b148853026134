using System.Collections.Generic;

/// <summary>
/// A computer fighter's states: it enters, patrols, chases an enemy that comes near, escapes when
/// weak, and dies. Each frame the first transition of its state whose conditions all hold moves it
/// on; death is checked from every state.
/// </summary>
public class FSMComponent : IComp
{
    public AIEntityWorkingData workingData;
    public StateType currentState = StateType.Enter;

    private Dictionary<StateType, List<BaseTransition>> transitions = new Dictionary<StateType, List<BaseTransition>>();
    private BaseTransition toDeath;

    public FSMComponent(AIEntityWorkingData workingData)
    {
        this.workingData = workingData;
        Add(StateType.Enter, new EnterToPatrolTransition(this));
        Add(StateType.Patrol, new PatrolToChaseTransition(this));
        Add(StateType.Patrol, new PatrolToEscapeTransition(this));
        Add(StateType.Escape, new EscapeToPatrolTransition(this));
        toDeath = new ToDeathTransition(this);
        toDeath.OnInit();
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

    public void Update()
    {
        if (currentState == StateType.Death)
        {
            return;
        }
        if (toDeath.Check())
        {
            currentState = toDeath.nextState;
            return;
        }
        List<BaseTransition> list;
        if (transitions.TryGetValue(currentState, out list))
        {
            var next = list.Find(t => t.Check());
            if (next != null)
            {
                currentState = next.nextState;
            }
        }
    }
}
