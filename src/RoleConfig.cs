using System.Collections.Generic;

/// <summary>
/// A hero: career, skills with their levels, and how it is unlocked (UnlockCondition codes with
/// one ConditionValue). r is its radius in battle.
/// </summary>
public class RoleConfig
{
    public int ID;
    public string Name;
    public string Desc;
    public string Icon;
    public int Quality;
    public CareerType Career;
    public float r;
    public List<string> Skills = new List<string>();
    public List<int> SkillLevels = new List<int>();
    public List<int> UnlockCondition = new List<int>();
    public int ConditionValue;
    // An unlocked hero is owned after this many rewarded videos; 0: not by videos.
    public int Vedio;
}
