/// <summary>
/// The fighter has joined the battle.
/// </summary>
public class RoleCreateOverCondition : BaseCondition
{
    public RoleCreateOverCondition(FSMComponent fsm) : base(fsm) { }

    protected override bool Test()
    {
        return player.GetComponent<CurrentAttributeComponent>().IsCreateOver;
    }
}
