/// <summary>
/// Applies a skill's effects from its source to a target: a passive skill's attributes at once,
/// a cast's pre-cast effects, or the effects of one of its hits.
/// </summary>
public static class SkillExecutor
{
    /// <summary>
    /// hitIndex -1, the default, applies every effect of the skill, as passive skills do.
    /// </summary>
    public static void ExecuteSkill(BaseEntity source, BaseEntity target, SkillInfo skill, int hitIndex = -1)
    {
        var effects = skill.GetSkillConfig().Effects;
        for (int i = 0; i < effects.Count; i++)
        {
            if (hitIndex < 0 || i == hitIndex)
            {
                effects[i].ForEach(id => Apply(source, target, skill, skill.GetEffectConfigById(id)));
            }
        }
    }

    public static void ExecuteSkillPreCast(BaseEntity source, BaseEntity target, SkillInfo skill)
    {
        skill.GetSkillConfig().PreCastEffects.ForEach(id => Apply(source, target, skill, skill.GetEffectConfigById(id)));
    }

    private static void Apply(BaseEntity source, BaseEntity target, SkillInfo skill, EffectConfig effect)
    {
        if (target == null || effect == null)
        {
            return;
        }
        float value = effect.BaseValue + effect.LvUpValue * skill.level;
        switch (effect.Type)
        {
            case EffectType.Attribute:
                var attributes = target.GetComponent<AttributeComponent>();
                attributes.attributes.Find(a => a.icon == effect.Attribute).skillValue += value;
                break;
            case EffectType.Damage:
                if (effect.ValueType != EffectValueType.BASE_VALUE)
                {
                    value *= source.GetComponent<AttributeComponent>().attackValue;
                }
                source.GetComponent<DamageComponent>().Damage(source, target, value);
                break;
            case EffectType.Cure:
                var current = target.GetComponent<CurrentAttributeComponent>();
                float maxHp = target.GetComponent<AttributeComponent>().maxHpValue;
                if (effect.ValueType != EffectValueType.BASE_VALUE)
                {
                    value *= maxHp;
                }
                current.hp = UnityEngine.Mathf.Min(maxHp, current.hp + value);
                current.commit();
                break;
        }
    }
}
