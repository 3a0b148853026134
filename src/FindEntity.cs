using System.Linq;

/// <summary>
/// Finds what a hit strikes: every living hostile entity within HIT_RADIUS of the skill's target
/// point, which follows a chosen target that is still alive; a Self skill strikes its source.
/// </summary>
public static class FindEntity
{
    public const float HIT_RADIUS = 1.5f;

    public static void FindEntitys(BattleData battleData, BattleEntity source, SkillInfo skill, int hitIndex)
    {
        if (skill.GetSkillConfig().Indicate == IndicateType.Self)
        {
            skill.skillTarget.Clear();
            skill.skillTarget.Add(source);
            return;
        }
        var chosen = skill.skillTarget.FirstOrDefault(t => !t.GetComponent<CurrentAttributeComponent>().IsDead);
        if (chosen != null)
        {
            skill.targetPoint = chosen.GetComponent<MoveComponent>().pos;
        }
        skill.skillTarget.Clear();
        skill.skillTarget.AddRange(battleData.entityComponent.FindAll(t => CampComponent.IsHostile(source, t)
            && t.GetComponent<MoveComponent>().IsInRange(skill.targetPoint, HIT_RADIUS + t.GetComponent<MoveComponent>().r)));
    }
}
