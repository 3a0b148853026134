/*
 * Runs the pre-cast phase of a skill. execute stops cooldown updates, sets the cooldown, plays the
 * pre-cast motion, sound and effect, and turns the caster toward its target. It also adds the
 * skill's speed rate, may raise spasticity, and runs the skill's pre-cast effects. complete undoes
 * the spasticity and hands off to a CastOrder whose duration is CastTime. Interrupt instead undoes
 * the speed rate, the motion and the spasticity.
 */
using UnityEngine;

public class PreCastOrder : SkillOrder
{
    /// <summary>
    /// Cached in execute and used by complete and Interrupt, so execute must run first.
    /// </summary>
    private RoleStatusComponent statusComponent;
    
    public PreCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    public override void execute()
    {
        skill.isUpdateCd = false;
        
        AttributeComponent attributeComponent = source.GetComponent<AttributeComponent>();
        setCD(attributeComponent);
        
        
        statusComponent = source.GetComponent<RoleStatusComponent>();
        statusComponent.attackMotion = skill.GetSkillConfig().PreCastMotion;

        if (skill.GetSkillConfig().PreCastSFX != "null")
        {
            SoundComponent soundComponent = source.GetComponent<SoundComponent>();
            soundComponent.soundId = skill.GetSkillConfig().PreCastSFX;
            soundComponent.commit();
        }
        
        PlayPreCastFx();
        setDirection();
        setSkillRate();
        setInterrupt();
        // Pre-cast effects aim at the first found target, or at the caster itself when the list is
        // empty.
        if (skill.skillTarget.Count > 0)
        {
            SkillExecutor.ExecuteSkillPreCast(source, skill.skillTarget[0], skill);
        }
        else
        {
            SkillExecutor.ExecuteSkillPreCast(source, source, skill);
        }
    }

    void PlayPreCastFx()
    {
        if (skill.GetSkillConfig().PreCastFX != "null")
        {
            source.PlayerSkillFollowFx(skill.GetSkillConfig().PreCastFX,skill.GetSkillConfig().PreCastTime,skill);
            source.commit();
        }
    }

    protected override void complete()
    {
        if ((skill.GetSkillConfig().PreCastInterrupt & 1) > 0)
        {
            statusComponent.spasticity--;    
        }

        // When the cast reuses the PreCast motion, that motion is left running into the cast
        // rather than being cleared.
        if (skill.GetSkillConfig().CastMotion != MotionState.PreCast)
        {
            statusComponent.attackMotion = MotionState.None;
        }
        
        CastOrder castOrder = CreateCastOrder();
        castOrder.clear();
        castOrder.duration = skill.GetSkillConfig().CastTime;
        castOrder.skill = skill;
        source.AddOrder(castOrder);
    }

    protected virtual void setCD(AttributeComponent attributeComponent)
    {
        // For example, a default cooldown of 10 with cdReduceRate 0.25 gives 10 / 1.25 = 8.
        skill.setCD(skill.getDefualCD() / (1+attributeComponent.cdReduceRate.value));
        skill.commit();
    }

    void setDirection()
    {
        // Point-like indicate types face targetPoint and Enemy faces the target entity, while
        // every other type keeps the current facing.
        if (skill.GetSkillConfig().Indicate == IndicateType.Auto_Near_Point || skill.GetSkillConfig().Indicate == IndicateType.Point
             || skill.GetSkillConfig().Indicate == IndicateType.Direction || skill.GetSkillConfig().Indicate == IndicateType.RandomEnemy)
        {
            setDirection(skill.targetPoint - moveComponent.pos);
        }else if (skill.GetSkillConfig().Indicate == IndicateType.Enemy)
        {
            setDirection(skill.tragetEntity.GetComponent<MoveComponent>().pos - moveComponent.pos);
        }
    }

    void setDirection(Vector3 direction)
    {
        // Height is dropped so the caster turns only horizontally. A target at the same horizontal
        // spot gives a zero vector after normalizing.
        direction.y = 0;
        moveComponent.rotateDirection = direction.normalized;
        moveComponent.forward = moveComponent.rotateDirection;
        moveComponent.commit();
    }

    void setSkillRate()
    {
        // Added here and put back to 1 by Interrupt, or by CastOrder when the cast ends.
        moveComponent.skillRate += skill.GetSkillConfig().SpeedRate;
    }

    void setInterrupt()
    {
        if ((skill.GetSkillConfig().PreCastInterrupt & 1) > 0)
        {
            statusComponent.spasticity++;
        }
    }

    protected virtual CastOrder CreateCastOrder()
    {
        return source.GetOrder<CastOrder>();
    }

    public override void Interrupt()
    {
        moveComponent.skillRate -= skill.GetSkillConfig().SpeedRate;
        moveComponent.skillRate = 1;
        statusComponent.attackMotion = MotionState.None;
        if ((skill.GetSkillConfig().PreCastInterrupt & 1) > 0)
        {
            statusComponent.spasticity--;
        }
        base.Interrupt();
    }
    
}
