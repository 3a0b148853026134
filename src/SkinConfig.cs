using System.Collections.Generic;

/// <summary>
/// A weapon skin: its weapon type, the fragment item and count that unlock it, and its skills.
/// Way says how it is got; 0 is by fragments.
/// </summary>
public class SkinConfig
{
    public int ID;
    public string Name;
    public string Desc;
    public string Icon;
    public int Quality;
    public WeaponType Type;
    public int Res;
    public int PartId;
    public int Fragment;
    public int Way;
    public string WayDesc;
    public List<string> Skills = new List<string>();
    public List<int> SkillLevels = new List<int>();
}
