/// <summary>
/// Counts the taps between interstitial ads: on the hero info, on buying a weapon with coins,
/// and one ad per visit to the equipment screen.
/// </summary>
public class AdCountInfo
{
    private const int HERO_INFO_TAPS = 3;
    private const int COIN_BUY_EQUIP_TAPS = 5;

    private int heroInfoCount;
    private int coinBuyEquipCount;

    public bool AutoEquip { get; private set; }

    public bool IsShowUserInfoAd()
    {
        return heroInfoCount >= HERO_INFO_TAPS;
    }

    public void HeroInfoCountChange()
    {
        heroInfoCount++;
    }

    public void RefreshUserInfoCount()
    {
        heroInfoCount = 0;
    }

    public bool IsShowCoinBuyEquipAd()
    {
        return coinBuyEquipCount >= COIN_BUY_EQUIP_TAPS;
    }

    public void CoinBuyEquipCountChange()
    {
        coinBuyEquipCount++;
    }

    public void RefreshCoinBuyEquip()
    {
        coinBuyEquipCount = 0;
    }

    public void RefreshAutoEquilp()
    {
        AutoEquip = true;
    }

    public void AutoEquilpChange()
    {
        AutoEquip = false;
    }
}
