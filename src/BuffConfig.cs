using System.Collections.Generic;

/// <summary>
/// A buff: the effects it applies.
/// </summary>
public class BuffConfig
{
    public int ID;
    public List<int> Effect = new List<int>();
}
