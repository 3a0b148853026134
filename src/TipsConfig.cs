/// <summary>
/// A loading tip's language key.
/// </summary>
public class TipsConfig
{
    public int ID;
    public string Tips;
}
