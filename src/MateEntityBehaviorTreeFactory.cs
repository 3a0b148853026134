using BehaviorTree;

/// <summary>
/// The AI of a mate at the player's side: it fights the hostile fighters near it and otherwise
/// breaks the crates within its working data's range.
/// </summary>
public static class MateEntityBehaviorTreeFactory
{
    public static BTAction GetBehaviorTree(CareerType career)
    {
        return new BTActionPrioritizedSelector()
            .AddChild(new AttackAction(true).SetPrecondition(new StatePrecondition(StateType.Chase)))
            .AddChild(new AttackAction(false).SetPrecondition(new StatePrecondition(StateType.Patrol, StateType.Escape)));
    }
}
