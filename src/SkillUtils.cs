/*
 * Builds skill data for battle entities, roles, boxes and items from config tables, and turns
 * skill requests into queued orders. The Init methods pair each configured skill id with its level
 * by index and create a SkillInfo. They flatten its pre-cast and grouped effects into lists on
 * that SkillInfo, along with any buffs those effects carry (recursively) and their projectiles,
 * before adding it to the owner's SkillComponent. SetSkillTarget fills a skill's targets, point
 * and direction from its indicate mode. UseSkill then decides from the skill type and the player's
 * current and cached orders whether to start a pre-cast order, start an instant order or queue a
 * combo step.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkillUtils
{
    /// <summary>
    /// Skills and SkillLevels are read as parallel lists by index, so SkillLevels needs at least as
    /// many entries as Skills, and each id also keys skillConfigs. New SkillInfos are appended, so
    /// calling this twice on one entity adds every skill twice.
    /// </summary>
    public static void InitEntitySkills(GameApp app, BattleEntity entity)
    {
        if (entity.roleConfig.Skills.Count > 0) {
            SkillComponent skillComponent = entity.GetComponent<SkillComponent>();
            for (int i = 0; i < entity.roleConfig.Skills.Count; i++) {
                string id = entity.roleConfig.Skills[i];
                int level = entity.roleConfig.SkillLevels[i];
                SkillConfig skillConfig = app.configData.skillConfigs[entity.roleConfig.Skills[i]];

                SkillInfo skillInfo = InitSkill(app, id, level, skillConfig);
                skillComponent.skills.Add(skillInfo);
            }
        }
    }

    /// <summary>
    /// The config is attached before InitSkillEffects, which walks the effect lists reached through
    /// GetSkillConfig.
    /// </summary>
    public static SkillInfo InitSkill(GameApp app, string id, int level, SkillConfig skillConfig)
    {
        SkillInfo skillInfo = new SkillInfo(id, level);
        skillInfo.skillConfig = skillConfig;

        InitSkillEffects(app, skillInfo);
        return skillInfo;
    }
    /// <summary>
    /// Same index pairing as InitEntitySkills, reading the role's config instead of a battle
    /// entity's.
    /// </summary>
    public static void InitRoleSkills(GameApp app, RoleInfo roleInfo)
    {
        if(roleInfo.config.Skills.Count > 0) {
            SkillComponent skillComponent = roleInfo.GetComponent<SkillComponent>();
            for(int i = 0; i < roleInfo.config.Skills.Count; i++) {
                string id = roleInfo.config.Skills[i] ;
                int level = roleInfo.config.SkillLevels[i];
                SkillConfig skillConfig = app.configData.skillConfigs[roleInfo.config.Skills[i]];

                SkillInfo skillInfo = InitSkill(app,id,level,skillConfig);
                skillComponent.skills.Add(skillInfo);
            }
        }
    }

    /// <summary>
    /// Box skill ids are converted with ToString to key skillConfigs, and OriginalLevels supplies
    /// the level at the same index.
    /// </summary>
    public static void InitBoxSkills(GameApp app, BoxEntity boxEntity)
    {
        if (boxEntity.config.Original.Count > 0) {
            SkillComponent skillComponent = boxEntity.GetComponent<SkillComponent>();
            for (int i = 0; i < boxEntity.config.Original.Count; i++) {
                string id = boxEntity.config.Original[i].ToString();
                int level = boxEntity.config.OriginalLevels[i];
                SkillConfig skillConfig = app.configData.skillConfigs[id];

                SkillInfo skillInfo = InitSkill(app, id, level, skillConfig);
                skillComponent.skills.Add(skillInfo);
            }
        }
    }

    /// <summary>
    /// Each attribute contributes one skill, using its id as a string to key skillConfigs and its
    /// own level.
    /// </summary>
    public static void InitItemSkills(GameApp app, ItemInfo itemInfo)
    {
        if(itemInfo.attributes.Count > 0) {
            SkillComponent skillComponent = itemInfo.GetComponent<SkillComponent>();
            for(int i = 0; i < itemInfo.attributes.Count; i++) {
                SkillConfig skillConfig = app.configData.skillConfigs[itemInfo.attributes[i].id.ToString()];

                SkillInfo skillInfo = InitSkill(app, itemInfo.attributes[i].id.ToString(),itemInfo.attributes[i].level,skillConfig);
                skillComponent.skills.Add(skillInfo);
            }
        }
    }

    /// <summary>
    /// Effects land in skillInfo.effects in a fixed order: all pre-cast effects first, then each
    /// group of Effects in turn. Buff-derived effects are inserted right after the effect that
    /// carries them. A repeated id is added again each time it appears.
    /// </summary>
    public static void InitSkillEffects(GameApp app, SkillInfo skillInfo)
    {
        foreach (int index in skillInfo.GetSkillConfig().PreCastEffects)
        {
            InitEffectToSkillInfo(app, skillInfo, index);
        }
        foreach (List<int> effectIds in skillInfo.GetSkillConfig().Effects)
        {
            foreach (int effectId in effectIds)
            {
                InitEffectToSkillInfo(app, skillInfo, effectId);
            }
        }
    }

    /// <summary>
    /// A ProjectoleId of zero or below means no projectile. Effects reached only through buffs in
    /// InitSkillBuff never add projectiles.
    /// </summary>
    static void InitEffectToSkillInfo(GameApp app, SkillInfo skillInfo, int effectId)
    {
        EffectConfig effectConfig = app.configData.effectConfigs[effectId];
        skillInfo.effects.Add(effectConfig);
        if (effectConfig.Buff.Count > 0)
        {
            InitSkillBuff(app, skillInfo, effectConfig.Buff);
        }
        if (effectConfig.ProjectoleId > 0)
        {
            skillInfo.projectileConfigs.Add(app.configData.projectileConfigs[effectConfig.ProjectoleId]);
        }
    }
    public static void InitSkillBuff(GameApp app, SkillInfo skillInfo, List<int> BuffId)
    {
        // Recursion follows buff to effect to buff chains depth-first with no visited set. A buff
        // whose effects lead back to itself recurses without end, and the same buff reached twice
        // is added twice.
        for (int i = 0; i < BuffId.Count; i++)
        {
            BuffConfig buffConfig = app.configData.buffConfigs[BuffId[i]];
            skillInfo.buffConfigs.Add(buffConfig);

            buffConfig.Effect.ForEach(effectId =>
            {
                EffectConfig effect = app.configData.effectConfigs[effectId];
                skillInfo.effects.Add(effect);
                if (effect.Buff.Count > 0)
                {
                    InitSkillBuff(app, skillInfo, effect.Buff);
                }
            });
        }
    }

    /// <summary>
    /// Clears previous targets, then sets targetPoint and targetDirection by the config's Indicate
    /// mode. An Indicate value outside the four handled leaves point and direction as they were,
    /// with an empty target list.
    /// </summary>
    public static void SetSkillTarget(SkillInfo skillInfo, MoveComponent moveComponent, BattleData battleData, BattleEntity sourece)
    {

        skillInfo.skillTarget.Clear();
        if (skillInfo.GetSkillConfig().Indicate == IndicateType.Front)
        {
            // Example: pos (0,0,0), forward (0,0,1) and IndicateRange 5 give targetPoint (0,0,5).
            skillInfo.targetPoint = moveComponent.pos + skillInfo.GetSkillConfig().IndicateRange * moveComponent.forward;
            skillInfo.targetDirection = sourece.GetComponent<MoveComponent>().forward;
            return;
        }
        if (skillInfo.GetSkillConfig().Indicate == IndicateType.Self)
        {
            // Self leaves targetDirection at its previous value.
            skillInfo.targetPoint = moveComponent.pos;
            skillInfo.skillTarget.Add(sourece);
            return;
        }

        if (skillInfo.GetSkillConfig().Indicate == IndicateType.Auto_Near_Point)
        {
            // Hostile battle entities within IndicateRange minus 0.1 take priority. Only when none
            // qualifies is the closest box in that shrunk range chosen, with no camp check.
            var target = battleData.entityComponent.GetClosestEntity(sourece, 
                (t) => (t is BattleEntity)  && CampComponent.IsHostile(sourece,t) &&  moveComponent.IsInRange(t.GetComponent<MoveComponent>(), skillInfo.GetSkillConfig().IndicateRange - 0.1f));

            if (target == null)
            {
                target = battleData.entityComponent.GetClosestEntity(sourece,
                    (t) => (t is BoxEntity) && moveComponent.IsInRange(t.GetComponent<MoveComponent>(), skillInfo.GetSkillConfig().IndicateRange - 0.1f));
            }

            if (target == null)
            {
                //当找不到怪物时 释放向前方
                skillInfo.targetPoint = moveComponent.pos + skillInfo.GetSkillConfig().IndicateRange * moveComponent.forward;
                skillInfo.targetDirection = moveComponent.forward;
                return;

            }
            skillInfo.skillTarget.Add(target);
            skillInfo.targetPoint =  target.GetComponent<MoveComponent>().pos;
            // Unit vector from caster to target; if both share a position, Unity's normalized
            // yields the zero vector.
            skillInfo.targetDirection = (target.GetComponent<MoveComponent>().pos - moveComponent.pos).normalized;
            return;
        }
 

        if (skillInfo.GetSkillConfig().Indicate == IndicateType.RandomEnemy)
        {
            // Compared against squared distances so no square root is taken: a range of 4 means
            // sqrMagnitude below 16.
            float maxRadius = skillInfo.GetSkillConfig().IndicateRange * skillInfo.GetSkillConfig().IndicateRange;

            var target = battleData.entityComponent.GetRandomEntity(sourece,
                (t) => (t is BattleEntity) && CampComponent.IsHostile(sourece,t) && Vector3.SqrMagnitude(t.GetComponent<MoveComponent>().pos - moveComponent.pos) < maxRadius);

            if (target == null)
            {
                //当找不到怪物时 随机方向
                Vector3 dir = new Vector3(Utils.CountRoundRandom(0f, 2f) - 1f, 0f, Utils.CountRoundRandom(0f, 2f) - 1f).normalized;
                skillInfo.targetPoint = moveComponent.pos + skillInfo.GetSkillConfig().IndicateRange * dir;
                skillInfo.targetDirection = dir;
                return;
            }
            skillInfo.skillTarget.Add(target);
            skillInfo.targetPoint = target.GetComponent<MoveComponent>().pos;
            skillInfo.targetDirection = (target.GetComponent<MoveComponent>().pos - moveComponent.pos).normalized;

        }

    }

    /// <summary>
    /// Returns true when an order was started or a skill queued. Moment skills always fire at once
    /// through an instant order. Normal skills start only when idle, or queue a combo step during a
    /// cast. Other types start when idle or interrupt a running normal-skill order, but never
    /// interrupt another non-normal one.
    /// </summary>
    public static bool UseSkill(SkillInfo skill, BattleEntity player)
    {
        if(skill.GetSkillConfig().SkillType == SkillType.moment)
        {
            AddInstantOrder(skill,player);
            return true;
        }
        
        var order  = player.GetCurrentOrder();
        if(skill.GetSkillConfig().SkillType == SkillType.normal)
        {
            if(order != null)
            {
                // A normal press during a CastOrder advances the running cast's combo: the next
                // step comes from the running order's NextStepId, while the pressed skill only
                // lends its targeting. The literal string "null" marks a chain end, and any other
                // running order falls through to return false.
                if(order is CastOrder && order.skill.GetSkillConfig().NextStepId != "null")
                {
                    SkillInfo lastSkill = skill;
                    skill = player.GetComponent<SkillComponent>().GetSkillById(order.skill.GetSkillConfig().NextStepId);
                    if(skill != null)
                    {
                        skill.skillTarget.Clear();
                        skill.skillTarget.AddRange(lastSkill.skillTarget);
                        skill.targetPoint = lastSkill.targetPoint;
                        skill.targetDirection = lastSkill.targetDirection;
                    }

                    // The next step is cached when nothing is cached yet, or when a different
                    // entry is cached. Pressing again while that same step is already cached
                    // returns false.
                    var cacheOrder = player.GetCacheOrder();
                    if(skill!= null && cacheOrder == null)
                    {
                        NomalAddToCacheOrder(skill, player);
                        return true;
                    }

                    if(cacheOrder != null && cacheOrder != skill)
                    {
                        NomalAddToCacheOrder(skill, player);
                        return true;
                    }
                }
            }
            else
            {
                NomalAddOrder(skill, player);
                return true;
            }
        }
        else
        {
            if (order != null)
            {
                if(order.skill.GetSkillConfig().SkillType == SkillType.normal)
                {
                    // The running normal order is flagged complete and the player's actions
                    // cleaned before the new pre-cast order is added.
                    order.isComplete = true;
                    player.CleanAction();

                    AddOrder(skill, player);
                    AddSkillComb(skill, player);

                    return true;
                }

            }
            else
            {
                AddOrder(skill, player);
                AddSkillComb(skill, player);
                return true;
            }
        }
        

        return false;
    }

    /// <summary>
    /// Queues every later step of the combo chain into the cache, recursing through NextStepId
    /// until "null". Each step reuses the first skill's targetPoint but gets a random horizontal
    /// heading: a roll of 90 degrees becomes pi/2 radians and direction (0,0,1). Each NextStepId
    /// must name a skill in the SkillComponent, and a chain that loops back never terminates.
    /// </summary>
    static void AddSkillComb(SkillInfo skill,BattleEntity player)
    {
        if (skill.GetSkillConfig().NextStepId != "null")
        {
            SkillInfo nextSkill = player.GetComponent<SkillComponent>().GetSkillById(skill.GetSkillConfig().NextStepId);
            nextSkill.skillTarget.Clear();
            nextSkill.targetPoint = skill.targetPoint;
            double angle = Utils.CountRoundRandom(0, 360) * System.Math.PI / 180;
            nextSkill.targetDirection = new Vector3((float)System.Math.Cos(angle), 0, (float)System.Math.Sin(angle));

            AddToCacheOrder(nextSkill,player);
            AddSkillComb(nextSkill,player);
        }
    }

    static void AddInstantOrder(SkillInfo skill, BattleEntity player)
    {
        // clear runs before the skill is assigned, and unlike the pre-cast paths this order goes
        // to AddAction rather than AddOrder.
        var firstAction = player.GetOrder<InstantOrder>();
        firstAction.clear();
        firstAction.skill = skill;

        player.AddAction(firstAction);
    }

    /// <summary>
    /// Normal skills use the NormalPreCastOrder variant, while other skill types go through
    /// AddOrder with a plain PreCastOrder.
    /// </summary>
    static void NomalAddOrder(SkillInfo skill,BattleEntity player)
    {
        PreCastOrder firstAction = CreateNomalPreCastAction(skill, player);
        player.AddOrder(firstAction);
    }

    static void NomalAddToCacheOrder(SkillInfo skill, BattleEntity player)
    {
        player.AddToCacheOrder(skill);
    }

    static void AddOrder(SkillInfo skill, BattleEntity player)
    {
        PreCastOrder firstAction = CreatePreCastAction(skill, player);
        player.AddOrder(firstAction);
    }
    static void AddToCacheOrder(SkillInfo skill , BattleEntity player)
    {
        player.AddToCacheOrder(skill);
    }

    private static PreCastOrder CreatePreCastAction(SkillInfo skill, BattleEntity player)
    {
        PreCastOrder action = player.GetOrder<PreCastOrder>();
          
        InitPreCastActionData(skill,action);

        return action;
    }

    private static NormalPreCastOrder CreateNomalPreCastAction(SkillInfo skill, BattleEntity player)
    {
        NormalPreCastOrder action = player.GetOrder<NormalPreCastOrder>();

        InitPreCastActionData(skill, action);

        return action;
    }

    /// <summary>
    /// clear runs first so it cannot wipe the skill and duration set after it; the order then lasts
    /// the config's PreCastTime.
    /// </summary>
    static void InitPreCastActionData(SkillInfo skill, PreCastOrder preCastAction)
    {
        preCastAction.clear();
        preCastAction.skill = skill;
        preCastAction.duration = skill.GetSkillConfig().PreCastTime;
    }

}
