using System.Collections.Generic;

/// <summary>
/// One weighted entry of a box: ItemNum of ItemId, for the levels in LevelRange or any level when
/// it is empty. An ItemId of 0 is an empty roll.
/// </summary>
public class BoxConfig : IWeight
{
    public int ID;
    public int BoxId;
    public int ItemId;
    public int ItemNum;
    public int Level;
    public int Quality;
    public List<int> LevelRange = new List<int>();
    public int Weight { get; set; }
}
