public class NormalSpasticityOrder : SpasticityOrder
{
    public NormalSpasticityOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }
    
     /// <summary>
     /// Recovery duration is divided by attack speed before the base execute runs.
     /// </summary>
     public override void execute()
    {
        float speed = source.GetComponent<AttributeComponent>().attackSpeedValue;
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
