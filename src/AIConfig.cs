using System.Collections.Generic;

/// <summary>
/// A computer fighter for the dans in Dan: the heroes it may play, its weapons and gear, and its
/// skills.
/// </summary>
public class AIConfig
{
    public int ID;
    public List<int> Dan = new List<int>();
    public List<int> UseHeros = new List<int>();
    public List<int> WeaponList = new List<int>();
    public int WeaponSkinRate;
    public List<int> GearList = new List<int>();
    public int GearCount;
    public List<int> GearLevel = new List<int>();
    public List<int> GearQuality = new List<int>();
    public List<string> Skills = new List<string>();
    public List<int> SkillLevels = new List<int>();
}
