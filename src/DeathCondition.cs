/// <summary>
/// The fighter has fallen.
/// </summary>
public class DeathCondition : BaseCondition
{
    public DeathCondition(FSMComponent fsm) : base(fsm) { }

    protected override bool Test()
    {
        return player.IsDead;
    }
}
