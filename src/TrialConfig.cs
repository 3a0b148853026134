/// <summary>
/// A trial offer: ItemType 1 a weapon skin, 2 a hero, with that id, for a career.
/// </summary>
public class TrialConfig
{
    public int ID;
    public int Id;
    public int ItemType;
    public int Career;
    public int Weight;
}
