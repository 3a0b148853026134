/// <summary>
/// PreCastOrder variant scaled by attack speed. It shortens duration and speeds up the motion
/// before the base setup, divides the default cooldown by attack speed, and hands off to a
/// NormalCastOrder.
/// </summary>
public class NormalPreCastOrder : PreCastOrder
{
    
    public NormalPreCastOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    public override void execute()
    {
        float speed = source.GetComponent<AttributeComponent>().attackSpeedValue;
        // For example, a duration of 1.0 at speed 2 becomes 0.5, and this is done before
        // base.execute runs.
        duration /= speed;
        motionComponent.motionSpeed = speed;
        motionComponent.commit();
        base.execute();
    }

    protected override void complete()
    {
        resetHero();
        base.complete();
    }

    protected override void setCD(AttributeComponent attributeComponent)
    {
        // Replaces the base cdReduceRate formula. For example, a default of 2 at speed 1.25 gives
        // 1.6.
        skill.setCD(skill.getDefualCD() / attributeComponent.attackSpeedValue);
        skill.commit();
    }

    protected override CastOrder CreateCastOrder()
    {
        return source.GetOrder<NormalCastOrder>();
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
