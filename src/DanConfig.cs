using System.Collections.Generic;

/// <summary>
/// A dan step: the stars it takes and the reward for reaching it.
/// </summary>
public class DanConfig
{
    public int ID;
    public string Name;
    public string Icon;
    public int Star;
    public List<int> Items = new List<int>();
    public List<int> Nums = new List<int>();
}
