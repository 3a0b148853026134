/*
 * Represents one inventory item. It holds a GUID-based unique key, a config that is excluded from
 * JSON and must be assigned separately, rolled attributes, level, quality, count and equipped
 * state. The setters for ID, count and state pass their event name to changeProperty only when the
 * value actually changes. Helpers localize the quality and item names through AppData.GetLangStr,
 * and fight turns the attribute list into a score.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

public class ItemInfo : BaseEntity {
    //id变化
    public const string ID_CHANGE = "id-change";
    private int _ID;
    public int ID {
        get {
            return _ID;
        }
        set {
            if (_ID != value) {
                _ID = value;
                changeProperty(ID_CHANGE);
            }
        }
    }

    [JsonIgnore]
    public ItemConfig config;

    public List<AttributeInfo> attributes = new List<AttributeInfo>();
    //装备等级
    public int level;
    //装备品质 0无品质，1，2，3，4，5
    public int quality;

    /// <summary>
    /// Index 0 is empty so that quality values 1 to 5 index directly. Both lists have six entries,
    /// which the range checks below rely on.
    /// </summary>
    private static List<string> QualityNames = new List<string>() { "", "Quality_1", "Quality_2", "Quality_3", "Quality_4", "Quality_5" };
    private static List<string> QualityColors = new List<string>() { "", "QualityColor_1", "QualityColor_2", "QualityColor_3", "QualityColor_4", "QualityColor_5" };

    public ItemInfo() {
        // Each new item gets a fresh GUID string as unique. GetItemUnique and RoleInfo.AddEquip
        // use it to tell items apart.
        unique = Guid.NewGuid().ToString();
        AddComponent(new AttributeComponent());
        AddComponent(new SkillComponent());
    }

    /// <summary>
    /// 获取指定id的属性
    /// </summary>
    public AttributeInfo GetAttributeInfoById(string id) {
        for (int i = 0; i < attributes.Count; i++) {
            if (attributes[i].id == id) {
                return attributes[i];
            }
        }
        return null;
    }


    public string GetQualityName() {
        if (quality > 0 && quality < QualityColors.Count)
            return AppData.GetLangStr(QualityNames[quality]);
        return "";
    }

    public string GetQualityItemName() {
        return GetItemNameByQuality(AppData.GetLangStr(config.Name), quality);
    }

    /// <summary>
    /// Uses the localized quality color string as a format pattern, with name as argument {0}.
    /// Quality 0, or any value outside 1 to 5, returns name unchanged.
    /// </summary>
    public static string GetItemNameByQuality(string name, int quality) {
        if (quality > 0 && quality < QualityColors.Count)
            return string.Format(AppData.GetLangStr(QualityColors[quality]), name);
        return name;
    }


    //道具数量变更
    public const string COUNT_CHANGE = "count-change";
    private int _count;
    public int count {
        get {
            return _count;
        }
        set {
            if (_count != value) {
                _count = value;
                changeProperty(COUNT_CHANGE);
            }
        }
    }

    //道具状态变更
    public const string STATE_CHANGE = "state-change";
    //道具状态 false正常 true装备中
    private bool _state;
    public bool state {
        get {
            return _state;
        }
        set {
            if (_state != value) {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    //0战士武器
    private const string _10003 = "10003";
    //0法师武器
    private const string _10005 = "10005";
    //0弓箭头武器
    private const string _10016 = "10016";
    private const string _10017 = "10017";
    private const string _10018 = "10018";
    //最大生命值
    private const string _10007 = "10007";
    //生命值回复/s
    private const string _10009 = "10009";
    //生命上限提升%
    private const string _10011 = "10011";
    /// <summary>
    /// WeaponType_Normal counts for every career. Sword, Axe and Dagger count only for Warrior,
    /// Arch only for Archer, and Wand only for Wizard.
    /// </summary>
    public static bool IsCareerWeapon(ItemInfo itemInfo, CareerType careerType) {
        if (itemInfo.config.WeaponType == WeaponType.WeaponType_Normal)
            return true;

        if ((itemInfo.config.WeaponType == WeaponType.Sword ||
            itemInfo.config.WeaponType == WeaponType.Axe ||
            itemInfo.config.WeaponType == WeaponType.Dagger) &&
            careerType == CareerType.Warrior)
            return true;

        if (itemInfo.config.WeaponType == WeaponType.Arch &&
            careerType == CareerType.Archer)
            return true;

        if (itemInfo.config.WeaponType == WeaponType.Wand &&
            careerType == CareerType.Wizard)
            return true;
        return false;
    }

    /// <summary>
    /// Sums a score over attributes whose id parses to 10000 or more; lower ids add nothing, and a
    /// non-numeric id makes int.Parse throw. The five weapon ids add 0, 10007 adds level × 5, 10009
    /// adds level × 2, 10011 adds level × 40, and any other id adds its level. Example: 10007 at
    /// level 3 plus 10020 at level 4 gives 15 + 4 = 19. RoleInfo.GetAttributeFight uses the same
    /// weights, so change both together.
    /// </summary>
    public int fight {
        get {
            int fight = 0;
            for (int i = 0; i < attributes.Count; i++) {
                if (int.Parse(attributes[i].id) >= 10000) {
                    switch (attributes[i].id) {
                        case _10003:
                        case _10005:
                        case _10016:
                        case _10017:
                        case _10018:
                            break;
                        case _10007:
                            fight += attributes[i].level * 5;
                            break;
                        case _10009:
                            fight += attributes[i].level * 2;
                            break;
                        case _10011:
                            fight += attributes[i].level * 40;
                            break;
                        default:
                            fight += attributes[i].level;
                            break;
                    }
                }
            }
            return fight;
        }
    }
}
