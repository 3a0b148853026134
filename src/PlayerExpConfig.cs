using System.Collections.Generic;

/// <summary>
/// A player level: the exp it takes to the next, and the level's reward.
/// </summary>
public class PlayerExpConfig
{
    public int ID;
    public int Exp;
    public List<int> Items = new List<int>();
    public List<int> Nums = new List<int>();
}
