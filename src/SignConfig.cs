using System.Collections.Generic;

/// <summary>
/// A day of a sign-in group: its items and counts, and its icons and tips; "null" for none.
/// </summary>
public class SignConfig
{
    public int ID;
    public int Group;
    public int Day;
    public List<int> Items = new List<int>();
    public List<int> Nums = new List<int>();
    public string Icon;
    public string SignedIcon;
    public string Audit_Icon;
    public string Audit_SignedIcon;
    public string Tips;
    public string SignedTips;
}
