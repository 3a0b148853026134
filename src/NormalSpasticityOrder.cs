/// <summary>
/// SpasticityOrder variant that plays recovery at the caster's attack speed and puts motion speed
/// back to 1 on completion or interrupt. Through GetPreCastOrder it supplies NormalPreCastOrder, so
/// the next pre-cast is scaled too.
/// </summary>
public class NormalSpasticityOrder : SpasticityOrder
{
    public NormalSpasticityOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }
    
     /// <summary>
     /// Recovery plays at attack speed; the cast order has already divided its duration by speed.
     /// </summary>
     public override void execute()
    {
        float speed = source.GetComponent<AttributeComponent>().attackSpeedValue;
        motionComponent.motionSpeed = speed;
        motionComponent.commit();
        base.execute();
    }

    protected override void complete()
    {
        // Motion speed returns to 1 before the base completion runs.
        resetHero();
        base.complete();
    }

    protected override PreCastOrder GetPreCastOrder()
    {
        return source.GetOrder<NormalPreCastOrder>();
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
