/// <summary>
/// normal skills are attacks that combo; moment skills are instant; the others, a hero's career
/// skills, cut a normal skill short.
/// </summary>
public enum SkillType
{
    normal,
    moment,
    skill,
}
