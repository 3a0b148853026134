using BehaviorTree;

/// <summary>
/// The AI of a computer enemy: it escapes when its FSM says so, chases fighters, and otherwise
/// breaks crates or wanders.
/// </summary>
public static class AIEntityBehaviorTreeFactory
{
    public static BTAction GetBehaviorTree(CareerType career)
    {
        return new BTActionPrioritizedSelector()
            .AddChild(new EscapeAction().SetPrecondition(new StatePrecondition(StateType.Escape)))
            .AddChild(new AttackAction(true).SetPrecondition(new StatePrecondition(StateType.Chase)))
            .AddChild(new AttackAction(false).SetPrecondition(new StatePrecondition(StateType.Patrol)));
    }
}
