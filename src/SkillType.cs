/// <summary>
/// normal skills go through a pre-cast; moment skills are instant.
/// </summary>
public enum SkillType
{
    normal,
    moment,
}
