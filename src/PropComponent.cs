using System.Collections.Generic;

/// <summary>
/// The items a fighter carries into a battle; a near-death item is used up instead of dying.
/// </summary>
public class PropComponent : IData, IComp
{
    public List<ItemInfo> nearDeathItems = new List<ItemInfo>();

    public void AddNearDeathItem(ItemInfo item)
    {
        nearDeathItems.Add(item);
    }
}
