using Newtonsoft.Json;

/// <summary>
/// A slot of the merge board. time counts the seconds since the weapon in it last earned.
/// </summary>
public class SlotInfo : IData
{
    public int index;
    public int time;

    private PropItemInfo _propItemInfo;
    public PropItemInfo propItemInfo
    {
        get { return _propItemInfo; }
        set
        {
            _propItemInfo = value;
            changeProperty("Weap-change");
        }
    }

    public void HighLight(bool on)
    {
        changeProperty("high-light", on);
    }

    public void Selected(bool on)
    {
        changeProperty("selected", on);
    }

    public void Show(bool on)
    {
        changeProperty("show", on);
    }
}
