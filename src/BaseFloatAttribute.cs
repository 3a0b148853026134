/// <summary>
/// An attribute's value, which passive skills set through skillValue. type 1 shows as a plain
/// number and 2 as a percentage; icon is the attribute's number, which names its text.
/// </summary>
public class BaseFloatAttribute
{
    public int icon;
    public int type;
    public bool show;
    public float skillValue;

    public BaseFloatAttribute(int icon, int type, bool show)
    {
        this.icon = icon;
        this.type = type;
        this.show = show;
    }

    public float value
    {
        get { return skillValue; }
    }

    public string GetNameKey()
    {
        return "attribute_" + icon;
    }
}
