/*
 * Describes a playable role: its config, fragment and status values (which raise events only on
 * real changes), and a list of equip slots. Equipment goes in through AddEquip, which asks
 * GetPosByType for a slot index and returns the item it displaced. fight adds the configured skill
 * scores to the fight of every equipped item. GetUnlockDesc builds localized unlock text from the
 * config's condition codes.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

public class RoleInfo : BaseEntity {
    //状态变更
    public static string STATUS_CHANGE = "status-change";
    public static string FRAGMENT_CHANGE = "fragment-change";

    public int roleId;
    //武器对应的皮肤Key
    public int weaponId;

    private int _fragment;
    public int fragment {
        get {
            return _fragment;
        }
        set {
            if (value != _fragment) {
                _fragment = value;
                changeProperty(FRAGMENT_CHANGE);
            }
        }
    }

    private int _status;
    public int status {
        get {
            return _status;
        }
        set {
            if (value != _status) {
                _status = value;
                changeProperty(STATUS_CHANGE);
            }
        }
    }

    [JsonIgnore]
    public RoleConfig config;

    /// <summary>
    /// Indexed by slot: 0 weapon, 1 shoes, 2 and 5 jewelry, 3 helm, 4 clothes, as GetPosByType
    /// assigns them. Jewelry lookups read index 5, so the list needs at least six entries.
    /// </summary>
    public List<EquipInfo> equipInfos = new List<EquipInfo>();

    //解锁条件
    private const string role_act_unLock = "role_act_unLock";
    private const string role_lv_unLock = "role_lv_unLock";
    private const string role_rank_unLock = "role_rank_unLock";
    private const string role_sgin_unLock = "role_sgin_unLock";
    private const string role_newYear_unLock = "role_newYear_unLock";
    private const string role_fragment_unLock = "role_fragment_unLock";


    public RoleInfo() {
        AddComponent(new AttributeComponent());
        AddComponent(new SkillComponent());
    }

    /// <summary>
    /// Returns the previously equipped item, or null if the slot was empty. commit runs only after
    /// both unique and itemInfo are set.
    /// </summary>
    public ItemInfo AddEquip(EquipType equipType, ItemInfo item) {
        int pos = GetPosByType(equipType);
        ItemInfo originalEquip = equipInfos[pos].itemInfo;
        equipInfos[pos].unique = item.unique;
        equipInfos[pos].itemInfo = item;
        equipInfos[pos].commit();
        return originalEquip;
    }

    public void removeEquip(int pos) {
        equipInfos[pos].itemInfo = null;
        equipInfos[pos].commit();
    }

    public int GetPosByType(EquipType equipType) {
        int pos = 0;
        switch (equipType) {
            case EquipType.Weapon:
                pos = 0;
                break;
            case EquipType.Shoes:
                pos = 1;
                break;
            // There are two jewelry slots, and the first empty one of 2 and 5 is taken. When both
            // are full, the one with lower fight is replaced, and a tie goes to slot 2. Example:
            // slot 2 at 30 and slot 5 at 20 picks 5.
            case EquipType.Jewelry:
                //查看是否有戒指已装备,如果没有装备则返回手镯
                if (equipInfos[2].itemInfo == null) {
                    pos = 2;
                }
                //如果已装备戒指，查看是否装备手镯
                else if (equipInfos[5].itemInfo == null) {
                    pos = 5;
                }
                //如果戒指战斗力大于手镯，则替换手镯，否则替换戒指
                else {
                    if (equipInfos[2].itemInfo.fight > equipInfos[5].itemInfo.fight) {
                        pos = 5;
                    } else {
                        pos = 2;
                    }
                }
                break;
            case EquipType.Helm:
                pos = 3;
                break;
            case EquipType.Clothes:
                pos = 4;
                break;

        }
        // Any other EquipType falls through with pos 0, the weapon slot.
        return pos;
    }

    /// <summary>
    /// For jewelry, returns the same slot GetPosByType would choose. Other types are indexed by the
    /// enum's integer value minus one, so this relies on EquipType's numbering matching the slot
    /// order.
    /// </summary>
    public EquipInfo GetMaxFightByType(EquipType equipType) {
        if (equipType == EquipType.Jewelry) {
            //查看是否有戒指已装备,如果没有装备则返回手镯
            if (equipInfos[2].itemInfo == null) {
                return equipInfos[2];
            }
            //如果已装备戒指，查看是否装备手镯
            else if (equipInfos[5].itemInfo == null) {
                return equipInfos[5];
            }
            //如果戒指战斗力大于手镯，则替换手镯，否则替换戒指
            else {
                if (equipInfos[2].itemInfo.fight > equipInfos[5].itemInfo.fight) {
                    return equipInfos[5];
                } else {
                    return equipInfos[2];
                }
            }
        } else {
            return equipInfos[(int)equipType - 1];
        }
    }

    /// <summary>
    /// Concatenates one localized piece per condition code, with no separator. Codes 1 to 3 each
    /// format the single config.ConditionValue into their text, unknown codes add nothing, and an
    /// empty list yields an empty string.
    /// </summary>
    public string GetUnlockDesc() {
        string unLockDesc = "";
        for (int i = 0; i < config.UnlockCondition.Count; i++) {
            switch (config.UnlockCondition[i]) {
                case 0:
                    unLockDesc += AppData.GetLangStr(role_act_unLock);
                    break;
                case 1:
                    unLockDesc += string.Format(AppData.GetLangStr(role_lv_unLock), config.ConditionValue);
                    break;
                case 2:
                    unLockDesc += string.Format(AppData.GetLangStr(role_rank_unLock), config.ConditionValue);
                    break;
                case 3:
                    unLockDesc += string.Format(AppData.GetLangStr(role_sgin_unLock), config.ConditionValue);
                    break;
                case 4:
                    unLockDesc += AppData.GetLangStr(role_newYear_unLock);
                    break;
                case 5:
                    unLockDesc += AppData.GetLangStr(role_fragment_unLock);
                    break;
            }
        }
        return unLockDesc;
    }

    /// <summary>
    /// config.Skills holds numeric ids parsed with int.Parse and paired by index with
    /// config.SkillLevels, so SkillLevels must be at least as long. Empty equip slots are skipped.
    /// </summary>
    public int fight {
        get {
            int fight = 0;
            for (int i = 0; i < config.Skills.Count; i++) {
                fight += GetAttributeFight(int.Parse(config.Skills[i]), config.SkillLevels[i]);
            }
            for (int i = 0; i < equipInfos.Count; i++) {
                if (equipInfos[i].itemInfo != null) {
                    fight += equipInfos[i].itemInfo.fight;
                }
            }
            return fight;
        }
    }

    /// <summary>
    /// Uses the same weights as ItemInfo.fight. Example: id 10011 at level 2 scores 80, while id
    /// 10003 and id 9000 score 0 at any level.
    /// </summary>
    private int GetAttributeFight(int id, int level) {
        if (id < 10000) {
            return 0;
        }
        switch (id) {
            case 10003:
            case 10005:
            case 10016:
            case 10017:
            case 10018:
                return 0;
            case 10007:
                return level * 5;
            case 10009:
                return level * 2;
            case 10011:
                return level * 40;
            default:
                return level;
        }
    }
}
