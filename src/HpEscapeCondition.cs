/// <summary>
/// The fighter's hp is below ESCAPE_RATE of its maximum.
/// </summary>
public class HpEscapeCondition : BaseCondition
{
    public const float ESCAPE_RATE = 0.3f;

    public HpEscapeCondition(FSMComponent fsm, bool isReverse) : base(fsm, isReverse) { }

    protected override bool Test()
    {
        return player.GetComponent<CurrentAttributeComponent>().hp < player.GetComponent<AttributeComponent>().maxHpValue * ESCAPE_RATE;
    }
}
