/// <summary>
/// Diamonds flying from where they were won to the diamond count, for a moment.
/// </summary>
public class DiamondEffectMediator : CoinEffectMediator
{
    protected override string EffectEvent
    {
        get { return UserInfo.SHOW_DIAMOND_EFFECT; }
    }
}
