using System.Collections.Generic;

/// <summary>
/// A daily task: Count times what Type counts, at Param or more (an equipment quality), and its
/// reward.
/// </summary>
public class TaskConfig
{
    public int ID;
    public string Name;
    public TaskConditionType Type;
    public int Param;
    public int Count;
    public List<int> Items = new List<int>();
    public List<int> Nums = new List<int>();
}
