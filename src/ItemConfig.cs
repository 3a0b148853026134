using System.Collections.Generic;

/// <summary>
/// An item: a currency, an equipment piece, a weapon of the merge board, a box or a chest. Param
/// lists a chest's box ids; Original and Randoms are the attribute ids an equipment piece gets.
/// </summary>
public class ItemConfig
{
    public int ID;
    public string Name;
    public string Icon;
    public ItemType Type;
    public EquipType EquipType;
    public WeaponType WeaponType;
    public int Quality;
    public int Price;
    public long Gold;
    // Coins a weapon on the merge board earns every MergeData.INCOME_TIME seconds.
    public long Income;
    public int Diamond;
    public int Res;
    public List<int> Param = new List<int>();
    public List<string> Original = new List<string>();
    public List<int> OriginalLevels = new List<int>();
    public List<string> Randoms = new List<string>();
}
