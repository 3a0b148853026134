/// <summary>
/// What a shop row is paid with.
/// </summary>
public enum CurrencyType
{
    Free,
    Coin,
    Diamond,
    Vedio,
}
