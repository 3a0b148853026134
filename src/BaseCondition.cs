/// <summary>
/// A condition of a transition, about the FSM's fighter; a reversed one holds when its test fails.
/// </summary>
public abstract class BaseCondition
{
    protected FSMComponent fsm;
    private bool isReverse;

    public BaseCondition(FSMComponent fsm, bool isReverse = false)
    {
        this.fsm = fsm;
        this.isReverse = isReverse;
    }

    public bool Check()
    {
        return Test() != isReverse;
    }

    protected abstract bool Test();

    protected BattleEntity player
    {
        get { return fsm.workingData.player; }
    }

    /// <summary>
    /// The closest living hostile fighter within range of the FSM's fighter, or null.
    /// </summary>
    protected BaseEntity EnemyWithin(float range)
    {
        var move = player.GetComponent<MoveComponent>();
        return fsm.workingData.battleData.entityComponent.GetClosestEntity(player,
            t => t is BattleEntity && CampComponent.IsHostile(player, t) && move.IsInRange(t.GetComponent<MoveComponent>(), range));
    }
}
