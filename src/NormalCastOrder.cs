/// <summary>
/// CastOrder variant whose hit, effect, completion and recovery times are all divided by the
/// caster's attack speed, read once in execute. It also drives motion speed from that value and
/// sets it back to 1 on completion or interrupt. Its recovery is a NormalSpasticityOrder.
/// </summary>
public class NormalCastOrder : CastOrder
{
    private float speed;
    
    public NormalCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }
    
    protected override bool CheckHitTime()
    {
        // For example, HitTimes[0] of 0.4 at speed 2 fires once timer exceeds 0.2.
        return timer > skill.GetSkillConfig().HitTimes[hitTimes] / speed;
    }
    
    protected override bool IsExceedFXStartTime()
    {
        return  timer >= (skill.GetSkillConfig().FXStartTime / speed);
    }

    protected override bool CheckComleteTime()
    {
        return timer >= skill.GetSkillConfig().CastTime / speed;
    }

    public override void execute()
    {
        speed = source.GetComponent<AttributeComponent>().attackSpeedValue;
        motionComponent.motionSpeed = speed;
        motionComponent.commit();
        base.execute();
    }

    protected override void complete()
    {
        // Motion speed returns to 1 before CastOrder.complete queues the recovery order, which
        // then sets its own motion speed.
        resetHero();
        base.complete();
    }

    protected override SpasticityOrder CreateSpasticityAction()
    {
        return source.GetOrder<NormalSpasticityOrder>();
    }

    protected override void setSpasticityDuration(SpasticityOrder action)
    {
        action.duration = skill.GetSkillConfig().SpasticityTime / speed;
    }

    public override void Interrupt()
    {
        base.Interrupt();
        resetHero();
    }

    void resetHero()
    {
        motionComponent.motionSpeed = 1;
        motionComponent.commit();
    }
}
