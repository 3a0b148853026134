using Newtonsoft.Json;

/// <summary>
/// An equipment slot of a hero: 0 weapon, 1 shoes, 2 and 5 jewelry, 3 helm, 4 clothes. The item
/// in it is saved by its unique id and found again in the bag when the data loads.
/// </summary>
public class EquipInfo : IData
{
    public const string EQUIP_CHANGE = "EQUIP_CHANGE";

    public int pos;
    public string unique;

    private ItemInfo _itemInfo;
    [JsonIgnore]
    public ItemInfo itemInfo
    {
        get { return _itemInfo; }
        set
        {
            if (_itemInfo != value)
            {
                _itemInfo = value;
                changeProperty(EQUIP_CHANGE);
            }
        }
    }

    private static readonly EquipType[] types = { EquipType.Weapon, EquipType.Shoes, EquipType.Jewelry, EquipType.Helm, EquipType.Clothes, EquipType.Jewelry };

    public static EquipType GetTypeByPos(int pos)
    {
        return types[pos];
    }
}
