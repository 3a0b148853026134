/// <summary>
/// What a cast leaves on the ground: a warning for each of its effects that fires a projectile,
/// over the skill's target point for as long as the cast lasts.
/// </summary>
public static class SkillAction
{
    public static void CreateActions(SkillInfo skill, BattleEntity source)
    {
        foreach (var effect in skill.effects)
        {
            if (effect.ProjectoleId > 0)
            {
                var warn = new WarnEntity(source, skill, effect);
                warn.indicateInfo = new CircleIndicateInfo(skill.targetPoint, FindEntity.HIT_RADIUS);
                warn.lifeTime = skill.GetSkillConfig().CastTime;
                var warnComponent = source.GetComponent<WarnComponent>();
                warnComponent.addCast(warn);
                warnComponent.commit();
                source.GetComponent<BulletComponent>().Add(warn);
            }
        }
    }
}
