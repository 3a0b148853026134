/*
 * Skill order that finishes within one update, playing the follow effect unless CastFX is "null",
 * applying hit 0, and marking itself complete with no follow-up order.
 */
using UnityEngine;

public class InstantOrder : SkillOrder
{
    public InstantOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    public override void frameUpdate(float delta)
    {
        execute();
        complete();
    }

    public override void execute()
    {
        if (skill.GetSkillConfig().CastFX != "null")
        {
            source.PlayerSkillFollowFx(skill.GetSkillConfig().CastFX,skill.GetSkillConfig().FXTime,skill);
            source.commit();
        }
        hit(0);
    }
    
    protected void hit(int hitIndex)
    {
        IndicateType type = skill.GetSkillConfig().Indicate;
        // Only Self-indicated skills take effect here, on the caster itself, and other types do
        // nothing.
        if (type == IndicateType.Self)
        {
            SkillExecutor.ExecuteSkill(source,source,skill,hitIndex);
        }
       
    }
    protected override void complete()
    {
        isComplete = true;
    }
}
