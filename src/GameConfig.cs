/// <summary>
/// A numeric game setting, found by its ID.
/// </summary>
public class GameConfig
{
    public int ID;
    public int Value;
}
