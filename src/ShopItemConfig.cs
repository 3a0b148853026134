/// <summary>
/// A row of the shop: the item at a position, its currency and price, drawn by its weight when
/// the shop refreshes.
/// </summary>
public class ShopItemConfig
{
    public int ID;
    public int Pos;
    public int ItemID;
    public int Num;
    public CurrencyType Currency;
    public int Price;
    public int Weight;
}
