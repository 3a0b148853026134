/// <summary>
/// An attribute of an equipment piece: the id of the skill that gives it, at a level.
/// </summary>
public class AttributeInfo
{
    public string id;
    public int level;
}
