using UnityEngine;

/// <summary>
/// Deals the damage of a battle. A target may dodge; a source may strike critically and drinks
/// its life steal. A fighter about to die uses a near-death item instead, whose skills it then
/// casts on itself. A crate the player breaks leaves it plunder. A hit on the boss counts toward
/// the hitter's place in the boss damage ranking.
/// </summary>
public class DamageComponent : IData, IComp
{
    private GameApp app;
    private BattleData battleData;

    public DamageComponent(GameApp app, BattleData battleData)
    {
        this.app = app;
        this.battleData = battleData;
    }

    public void Damage(BaseEntity source, BaseEntity target, float value)
    {
        var current = target.GetComponent<CurrentAttributeComponent>();
        if (current.IsDead)
        {
            return;
        }
        var targetAttributes = target.GetComponent<AttributeComponent>();
        var sourceAttributes = source.GetComponent<AttributeComponent>();
        if (Random.Range(0f, 1f) < targetAttributes.dodge.value)
        {
            return;
        }
        if (Random.Range(0f, 1f) < sourceAttributes.critical.value)
        {
            value *= sourceAttributes.criticalDamage.value / 100;
        }
        value *= (1 + sourceAttributes.damageAdd.value) * (1 - targetAttributes.damageReduce.value);
        current.hp -= value;
        var hitter = source.GetComponent<DamageStatisticSelementComponent>();
        if (target == battleData.bossInfo && hitter != null)
        {
            hitter.BossDamage += value;
            hitter.commit();
            battleData.damageStatisticComponent.ChangeRank(hitter);
            battleData.damageStatisticComponent.commit();
        }
        var sourceCurrent = source.GetComponent<CurrentAttributeComponent>();
        if (sourceCurrent != null && sourceAttributes.lifeSteal.value > 0)
        {
            sourceCurrent.hp = Mathf.Min(sourceAttributes.maxHpValue, sourceCurrent.hp + value * sourceAttributes.lifeSteal.value);
            sourceCurrent.commit();
        }
        if (current.hp <= 0)
        {
            var props = target.GetComponent<PropComponent>();
            if (props != null && props.nearDeathItems.Count > 0)
            {
                var item = props.nearDeathItems[0];
                props.nearDeathItems.RemoveAt(0);
                current.hp = 1;
                item.GetComponent<SkillComponent>().skills.ForEach(skill => SkillExecutor.ExecuteSkill(target, target, skill));
            }
        }
        current.commit();
        if (current.IsDead)
        {
            battleData.OnDie(source, target);
            var box = target as BoxEntity;
            if (box != null && source == battleData.playerInfo)
            {
                Plunder(box);
            }
        }
    }

    /// <summary>
    /// A crate the player breaks gives it a roll of each of its boxes, to take home.
    /// </summary>
    private void Plunder(BoxEntity box)
    {
        foreach (int boxId in box.config.Param)
        {
            BoxConfig roll = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[boxId]);
            if (roll.ItemId != 0)
            {
                var item = ItemUtils.CreateItem(app, roll.ItemId, roll.ItemNum, roll.Level, roll.Quality);
                SkillUtils.InitItemSkills(app, item);
                battleData.playerInfo.drops.Add(item);
            }
        }
    }
}
