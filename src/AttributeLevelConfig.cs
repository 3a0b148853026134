using System.Collections.Generic;

/// <summary>
/// The level range an equipment attribute rolls at an item level.
/// </summary>
public class AttributeLevelConfig
{
    public int Level;
    public string Skill;
    public List<int> Range = new List<int>();
}
