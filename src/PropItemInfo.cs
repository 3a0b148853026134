using Newtonsoft.Json;

/// <summary>
/// What lies in a slot of the merge board: count of item PropId, a weapon, a box or a lock.
/// </summary>
public class PropItemInfo
{
    public ItemType type;
    public int PropId;
    public int count;

    [JsonIgnore]
    public ItemConfig config;

    public PropItemInfo(ItemType type, int PropId, int count)
    {
        this.type = type;
        this.PropId = PropId;
        this.count = count;
    }

    public bool IsSameProp(PropItemInfo other)
    {
        return other != null && PropId == other.PropId;
    }
}
