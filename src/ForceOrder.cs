/*
 * Skill order that counts elapsed time up from zero in duration and does nothing on execute. On
 * completion it fetches, clears, binds and queues the source's CastOrder, and CreateCastAction
 * lets subclasses choose which cast order follows.
 */
using UnityEngine;

public class ForceOrder : SkillOrder
{
    
    public ForceOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
        duration = 0;
    }
    
    public override void frameUpdate(float delta)
    {
        duration += delta;
        if (!isStart)
        {
            isStart = true;
            execute();
        }
    }

   

    public override void execute()
    {
    }

    protected override void complete()
    {
        CastOrder castOrder = CreateCastAction();
        castOrder.clear();
        castOrder.skill = skill;
        source.AddOrder(castOrder);
    }

    protected virtual CastOrder CreateCastAction()
    {
        return source.GetOrder<CastOrder>();
    }
}
