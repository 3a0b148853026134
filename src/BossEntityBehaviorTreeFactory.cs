using BehaviorTree;

/// <summary>
/// The AI of a boss: once it has entered, it never runs and always goes for the fighters.
/// </summary>
public static class BossEntityBehaviorTreeFactory
{
    public static BTAction GetBehaviorTree(CareerType career)
    {
        return new BTActionPrioritizedSelector()
            .AddChild(new AttackAction(true).SetPrecondition(new StatePrecondition(StateType.Patrol, StateType.Chase, StateType.Escape)));
    }
}
