/// <summary>
/// Analytics event ids.
/// </summary>
public static class EventType
{
    public const string newbie_equip_show = "newbie_equip_show";
}
