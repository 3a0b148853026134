/*
 * Holds one skill's runtime state: id, level, cooldown, targets, and the effect, buff and
 * projectile configs for its current SkillConfig. setCD starts the cooldown, and frameUpdate
 * counts it down while isUpdateCd is set. AddReplaceableSkill merges extra ids into a combined id,
 * switches to that id's config, raises the level and rebuilds the config lists. GetSkillConfig
 * prefers that replacement over the original skillConfig.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class SkillInfo : IData, UpdateAble {
    public const string CD_CHANGE = "cd-change";

    public string id;
    public int level;
    //技能中断
    public const string SKILL_INTERRUPT = "skill-interrupt";

    /// <summary>
    /// Holds the ids merged through AddReplaceableSkill, kept sorted so the combined id does not
    /// depend on the order they were added.
    /// </summary>
    private List<string> Replaceableskills = new List<string>();

    public List<EffectConfig> effects = new List<EffectConfig>();

    private SkillConfig replaceableSkillConfig;

    [NonSerialized]
    public List<BuffConfig> buffConfigs = new List<BuffConfig>();

    [NonSerialized]
    public List<ProjectileConfig> projectileConfigs = new List<ProjectileConfig>();

    public const string SKILL_CONFIG_CHANGE = "skill-config-change";
    /// <summary>
    /// Outside code can set this but can read it only through GetSkillConfig or
    /// GetOriginalSkillConfig.
    /// </summary>
    public SkillConfig skillConfig { protected get; set; }
    public SkillInfo(string id, int level = 1) {
        this.id = id;
        this.level = level;
    }
    /// <summary>
    /// Example: config CD 10, LvUpCDReduce 0.5 and level 3 give 10 - 0.5 × 2 = 9. Reads the
    /// replacement config when one is set.
    /// </summary>
    public float getDefualCD() {
        SkillConfig config = GetSkillConfig();
        return config.CD - config.LvUpCDReduce * (level - 1);
    }


    private float cd = 0;
    public float CD {
        get {
            return cd;
        }
        private set {
            if (cd != value) {
                cd = value;
                changeProperty(CD_CHANGE);
            }
        }
    }

    protected float currentMaxCd = 1;

    public void setCD(float cd) {
        currentMaxCd = cd;
        CD = cd;
    }

    /// <summary>
    /// Only adjusts a running cooldown, clamping it to 0..currentMaxCd, where currentMaxCd is the
    /// value setCD last stored. Example: with cd 3 and max 5, adding -4 gives 0 and adding 4 gives
    /// 5. The field is written directly, so CD_CHANGE is passed even when nothing changed.
    /// </summary>
    public void CDAdd(float addNum) {
        if (cd > 0) {
            cd += addNum;
            cd = Mathf.Max(0, cd);
            cd = Mathf.Min(cd, currentMaxCd);
            changeProperty(CD_CHANGE);
        }
    }


    public void SkillBeInterrupt() {
        changeProperty(SKILL_INTERRUPT);
    }

    public virtual SkillConfig GetOriginalSkillConfig() {
        return skillConfig;
    }

    public SkillConfig GetSkillConfig() {
        if (replaceableSkillConfig != null) {
            return replaceableSkillConfig;
        }
        return skillConfig;
    }

    public BuffConfig GetBuffConfigById(int buffId) {
        for (int i = 0; i < buffConfigs.Count; i++) {
            if (buffConfigs[i].ID == buffId)
                return buffConfigs[i];
        }
        return null;
    }

    public EffectConfig GetEffectConfigById(int effectId) {
        for (int i = 0; i < effects.Count; i++) {
            if (effects[i].ID == effectId)
                return effects[i];
        }
        return null;
    }

    public ProjectileConfig GetProjectileConfigById(int projectileId) {
        for (int i = 0; i < projectileConfigs.Count; i++) {
            if (projectileConfigs[i].ID == projectileId)
                return projectileConfigs[i];
        }
        return null;
    }


    public List<BaseEntity> skillTarget = new List<BaseEntity>();

    public float CurrentMaxCd {
        get {
            return currentMaxCd;
        }
    }
    /// <summary>
    /// A step that takes cd below zero is corrected on the next frame, which sets it to 0 and stops
    /// counting. If cd lands exactly on 0, isUpdateCd stays set with nothing to do. Example: cd
    /// 0.05 with delta 0.1 gives -0.05, then 0.
    /// </summary>
    public void frameUpdate(float delta) {
        if (isUpdateCd) {
            if (cd > 0) {
                CD -= delta;
                commit();
            } else if (cd < 0) {
                CD = 0;
                commit();
                isUpdateCd = false;
            }
        }
    }

    public Vector3 targetPoint;

    public Vector3 targetDirection;

    public BaseEntity tragetEntity;


    public void secondUpdate() {
    }

    public bool IsLock {

        get {
            return level < 1;
        }
    }
    public bool IsUnLock {

        get {
            return level > 0;
        }
    }

    public bool isUpdateCd;

    /// <summary>
    /// Writes the field directly, so no CD_CHANGE is passed and isUpdateCd is left unchanged.
    /// </summary>
    public void clearCD() {
        cd = 0;
    }

    /// <summary>
    /// Every effect id in the config must be present in effects, and at least one must exist for
    /// the final trim of the trailing newline. Non-view effects show BaseValue + LvUpValue × level,
    /// and percent types are scaled by 100. Example: base 0.1, step 0.05 and level 2 give 20.0%.
    /// </summary>
    public string GetEffectDesc() {
        string desc = "";
        GetSkillConfig().Effects.ForEach(list => {
            list.ForEach(effect => {
                var configEffect = effects.Find(ef => { return ef.ID == effect; });
                if (configEffect.Type == EffectType.Effect_Only_View) {
                    desc += AppData.GetLangStr(configEffect.Des) + "\n";
                } else {
                    var value = configEffect.BaseValue + configEffect.LvUpValue * level;
                    if (configEffect.ValueType == EffectValueType.BASE_PERCENT || configEffect.ValueType == EffectValueType.EFFECT_PERCENT) {
                        desc += AppData.GetLangStr(configEffect.Des) + (value * 100).ToString("#0.0") + "%" + "\n";
                    } else {
                        desc += AppData.GetLangStr(configEffect.Des) + value.ToString("#0.0") + "\n";
                    }
                }
            });
        });
        desc = desc.Substring(0, desc.Length - 1);
        return desc;
    }

    private const string skillAddAgain = "技能重复添加 ";
    /// <summary>
    /// Adding the same id twice throws. Example: adding B then A raises level by 2 and gives id
    /// A_B. The three lists are emptied before SkillUtils.InitSkillEffects, so none of the old
    /// config's entries are kept here. currentMaxCd becomes the smaller of itself and the new
    /// default CD.
    /// </summary>
    public void AddReplaceableSkill(GameApp app, string skillID) {
        if (Replaceableskills.Contains(skillID))
            throw new Exception(skillAddAgain + skillID);

        Replaceableskills.Add(skillID);
        Replaceableskills.Sort();
        level++;
        id = GetReplaceableSkillId();
        replaceableSkillConfig = app.configData.skillConfigs[id];

        effects.Clear();
        buffConfigs.Clear();
        projectileConfigs.Clear();
        SkillUtils.InitSkillEffects(app, this);
        currentMaxCd = Mathf.Min(currentMaxCd, getDefualCD());
        changeProperty(SKILL_CONFIG_CHANGE);
        commit();
    }
    /// <summary>
    /// Falls back to the original skillConfig.ID when nothing has been merged.
    /// </summary>
    public string GetReplaceableSkillId() {
        if (Replaceableskills.Count > 0) {
            string skillId = "";
            for (int i = 0; i < Replaceableskills.Count; i++) {
                skillId += Replaceableskills[i];
                if (i != Replaceableskills.Count - 1) {
                    skillId += "_";
                }
            }
            return skillId;
        }
        return skillConfig.ID;
    }
}
