using System.Collections.Generic;

/// <summary>
/// A rival of the rank list, drawn by its weight; InitParam are its starting counts.
/// </summary>
public class RankAIConfig : IWeight
{
    public int ID;
    public RankType Type;
    public List<int> InitParam = new List<int>();
    public int Weight { get; set; }
}
