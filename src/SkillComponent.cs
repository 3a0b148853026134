using System.Collections.Generic;

/// <summary>
/// An entity's skills, in the order they were added: a hero's own first, then its career skills
/// at 2 to 4, then those of its equipment.
/// </summary>
public class SkillComponent : IData, IComp
{
    public const string SKILL_CHANGE = "skill-change";

    public List<SkillInfo> skills = new List<SkillInfo>();

    public void AddSkill(SkillInfo skill)
    {
        skills.Add(skill);
        changeProperty(SKILL_CHANGE);
    }

    public SkillInfo getSkillByIndex(int index)
    {
        return skills[index];
    }

    public SkillInfo GetSkillById(string id)
    {
        return skills.Find(skill => skill.id == id);
    }

    /// <summary>
    /// Raises the level of the skill with the config id, which unlocks a skill at level 0.
    /// </summary>
    public void AddSkillLevel(string id)
    {
        GetSkillById(id).level++;
        changeProperty(SKILL_CHANGE);
    }
}
