/// <summary>
/// The equipment slot an item goes in; None for items that are not worn.
/// </summary>
public enum EquipType
{
    None,
    Weapon,
    Shoes,
    Jewelry,
    Helm,
    Clothes,
}
