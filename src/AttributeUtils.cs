/*
 * Rebuilds the skill-derived part of an entity's attributes. Every skillValue is first reset to
 * its baseline. Then each passive skill runs with the entity as both caster and target, so its
 * effects can write bonuses back. RefreshSingleAttribute uses only the entity's own skills.
 * RefreshAllAttribute also walks the role's equipment slots and runs each equipped item's passive
 * skills against the role.
 */
using UnityEngine;

public class AttributeUtils
{
    public static void RefreshSingleAttribute(BaseEntity entity)
    {
        var attributeComponent = entity.GetComponent<AttributeComponent>();
        var skillComponent = entity.GetComponent<SkillComponent>();
        // Clearing first means only the skills run below decide the result, so values written by
        // an earlier refresh, or by a skill since removed, do not carry over.
        attributeComponent.maxHp.skillValue = 0;
        attributeComponent.maxHpRate.skillValue = 0;
        attributeComponent.attack.skillValue = 0;
        attributeComponent.attackRate.skillValue = 0;
        attributeComponent.attackSpeed.skillValue = 0;
        attributeComponent.attackSpeedRate.skillValue = 0;
        attributeComponent.critical.skillValue = 0;
        // criticalDamage restarts from 200 rather than 0, and passive skills then work from that
        // baseline.
        attributeComponent.criticalDamage.skillValue = 200;
        attributeComponent.dodge.skillValue = 0;
        attributeComponent.moveSpeed.skillValue = 0;
        attributeComponent.moveSpeedRate.skillValue = 0;
        attributeComponent.cure.skillValue = 0;
        attributeComponent.lifeSteal.skillValue = 0;
        attributeComponent.guard.skillValue = 0;
        attributeComponent.cdReduceRate.skillValue = 0;
        attributeComponent.skillDamageAdd.skillValue = 0;
        attributeComponent.skillDamageReduce.skillValue = 0;
        attributeComponent.damageAdd.skillValue = 0;
        attributeComponent.damageReduce.skillValue = 0;
        attributeComponent.thorns.skillValue = 0;
        attributeComponent.rotateSpeed.skillValue = 0;
        attributeComponent.rotateSpeedRate.skillValue = 0;

        // Skills whose config CastType is not PASSIVE are skipped.
        foreach (var skillInfo in skillComponent.skills)
        {
            if (skillInfo.GetSkillConfig().CastType == CastType.PASSIVE)
            {
                SkillExecutor.ExecuteSkill(entity, entity, skillInfo);
            }
        }
    }

    public static void RefreshAllAttribute(RoleInfo roleInfo)
    {
        var attributeComponent = roleInfo.GetComponent<AttributeComponent>();
        // Same reset as RefreshSingleAttribute, including the 200 baseline for criticalDamage. The
        // two methods must be kept in step when an attribute is added.
        attributeComponent.maxHp.skillValue = 0;
        attributeComponent.maxHpRate.skillValue = 0;
        attributeComponent.attack.skillValue = 0;
        attributeComponent.attackRate.skillValue = 0;
        attributeComponent.attackSpeed.skillValue = 0;
        attributeComponent.attackSpeedRate.skillValue = 0;
        attributeComponent.critical.skillValue = 0;
        attributeComponent.criticalDamage.skillValue = 200;
        attributeComponent.dodge.skillValue = 0;
        attributeComponent.moveSpeed.skillValue = 0;
        attributeComponent.moveSpeedRate.skillValue = 0;
        attributeComponent.cure.skillValue = 0;
        attributeComponent.lifeSteal.skillValue = 0;
        attributeComponent.guard.skillValue = 0;
        attributeComponent.cdReduceRate.skillValue = 0;
        attributeComponent.skillDamageAdd.skillValue = 0;
        attributeComponent.skillDamageReduce.skillValue = 0;
        attributeComponent.damageAdd.skillValue = 0;
        attributeComponent.damageReduce.skillValue = 0;
        attributeComponent.thorns.skillValue = 0;
        attributeComponent.rotateSpeed.skillValue = 0;
        attributeComponent.rotateSpeedRate.skillValue = 0;

        var roleSkills = roleInfo.GetComponent<SkillComponent>().skills;
        foreach (var skillInfo in roleSkills)
        {
            if (skillInfo.GetSkillConfig().CastType == CastType.PASSIVE)
            {
                SkillExecutor.ExecuteSkill(roleInfo, roleInfo, skillInfo);
            }
        }

        // Empty slots are skipped. For each equipped item, its passive skills are executed with
        // the role, not the item, as caster and target.
        for (var i = 0; i < roleInfo.equipInfos.Count; i++)
        {
            EquipInfo equipInfo = roleInfo.equipInfos[i];
            if (equipInfo.itemInfo != null)
            {
                var itemSkills = equipInfo.itemInfo.GetComponent<SkillComponent>().skills;
                foreach (var skillInfo in itemSkills)
                {
                    if (skillInfo.GetSkillConfig().CastType == CastType.PASSIVE)
                    {
                        SkillExecutor.ExecuteSkill(roleInfo, roleInfo, skillInfo);
                    }
                }
            }
        }
    }
}
