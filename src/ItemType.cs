/// <summary>
/// What an item is: a currency, an equipment piece, a box of the merge board, a chest, ...
/// </summary>
public enum ItemType
{
    Coin,
    Diamond,
    Equip,
    Weapon_Box,
    Solid_Box,
    Merge_Lock,
    Chest,
    Fragment,
    Boss_Ticket,
    // A stackable item used up by its screen: the dial ticket, the skill card.
    Prop,
}
