/// <summary>
/// The stiff moment after a cast. The skill's cooldown runs from its start; at its end the skill
/// waiting in the cache order, such as the next step of a combo, begins its pre-cast.
/// </summary>
public class SpasticityOrder : SkillOrder
{
    public SpasticityOrder(BattleData battleData, BattleEntity entity) : base(battleData, entity)
    {
    }

    public override void execute()
    {
        skill.isUpdateCd = true;
    }

    protected override void complete()
    {
        SkillInfo next = source.GetCacheOrder();
        if (next != null)
        {
            source.AddToCacheOrder(null);
            PreCastOrder preCast = GetPreCastOrder();
            preCast.clear();
            preCast.skill = next;
            preCast.duration = next.GetSkillConfig().PreCastTime;
            source.AddOrder(preCast);
        }
    }

    protected virtual PreCastOrder GetPreCastOrder()
    {
        return source.GetOrder<PreCastOrder>();
    }
}
