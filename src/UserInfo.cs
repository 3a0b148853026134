/*
 * Stores the player's account profile, currencies, progress, rank and counters. Most properties
 * pass their own event name to changeProperty only when the value changes. diamonds and coin also
 * pass PROPERTY_CHANGE, while selectRoleId and weaponSkin pass their event on every assignment.
 * ShowCoinEffect and ShowDiamondEffect send a start position with their event and store nothing.
 */
using System.Numerics;
using System;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

public class UserInfo : IData {
    public const string PROPERTY_CHANGE = "property-change";
    //用户token
    public string token;
    //注册时间戳
    public long registTime;
    //最后登录时间戳
    public long lastLoginTime;
    //登录次数统计
    public int loginCount;
    //下载次数
    public int downloadYiDaoCount;
    public int downloadShouYouCount;
    //上次离线时间
    public long lastOfflineTime;

    public static string COIND_CHANGE = "coin-change";
    //钻石变化
    public const string DIAMOND_CHANGE = "diamond-change";

    public int total_online_Time;

    private int _diamond;
    public int diamonds {
        get {
            return _diamond;
        }
        set {
            if (_diamond != value) {
                _diamond = value;
                // The specific event goes first, then PROPERTY_CHANGE.
                changeProperty(DIAMOND_CHANGE);
                changeProperty(PROPERTY_CHANGE);
            }
        }
    }

    private string _coin;
    /// <summary>
    /// Coin is kept as a string and compared by string equality, so a differently written form of
    /// the same number still counts as a change.
    /// </summary>
    public string coin {
        get {
            return _coin;
        }
        set {
            if (_coin != value) {
                _coin = value;
                changeProperty(COIND_CHANGE);
                changeProperty(PROPERTY_CHANGE);
            }
        }
    }

    private int _exp;
    public static string EXP_CHANGE = "exp-change";
    public int exp {
        get {
            return _exp;
        }
        set {
            if (_exp != value) {
                _exp = value;
                changeProperty(EXP_CHANGE);
            }
        }
    }

    private int _level;
    public static string LEVEL_CHANGE = "level-change";
    public int level {
        get {
            return _level;
        }
        set {
            if (_level != value) {
                _level = value;
                changeProperty(LEVEL_CHANGE);
            }
        }
    }

    public int maxDan;


    private int _Dan;
    public static string RANK_CHANGE = "rank-change";
    public int Dan {
        get {
            return _Dan;
        }
        set {
            if (_Dan != value) {
                _Dan = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    private int _DanStar;
    public static string STAR_CHANGE = "star-change";
    public int DanStar {
        get {
            return _DanStar;
        }
        set {
            if (_DanStar != value) {
                _DanStar = value;
                changeProperty(STAR_CHANGE);
            }
        }
    }




    //昵称变化
    public static string NAME_CHANGE = "name-change";
    private string _nick;
    public string nick {
        get {
            return _nick;
        }
        set {
            if (_nick != value) {
                _nick = value;
                changeProperty(NAME_CHANGE);
            }
        }
    }

    //角色ID
    public int roldId;
    //角色变更
    public static string SELECT_ROLE_CHANGE = "role-change";
    private int _selectRoleId;
    public int selectRoleId {
        get {
            return _selectRoleId;
        }
        set {
            // There is no equality check, so assigning the current value still passes
            // SELECT_ROLE_CHANGE.
            _selectRoleId = value;
            changeProperty(SELECT_ROLE_CHANGE);
        }
    }

    //武器皮肤变更
    public static string WEAPON_SKIN_CHANGE = "weapon-skin-change";
    private int _weaponSkin;
    public int weaponSkin {
        get {
            return _weaponSkin;
        }
        set {
            _weaponSkin = value;
            changeProperty(WEAPON_SKIN_CHANGE);
        }
    }

    //进度发生变化
    public const string GUIDE_CHANGE = "guide-change";
    private int _guideId;

    public int guideId {
        get {
            return _guideId;
        }
        set {
            if (_guideId != value) {
                _guideId = value;
                changeProperty(GUIDE_CHANGE);
            }
        }
    }

    public BigInteger offLineCoin;
    public int offLineDiamond;

    private int _dial_free;
    public static string DIAL_FREE_COUNT = "dialFRree-change";
    //免费转盘次数
    public int dialFree {
        get {
            return _dial_free;
        }
        set {
            if (_dial_free != value) {
                _dial_free = value;
                changeProperty(DIAL_FREE_COUNT);
            }
        }
    }

    private int _freeAllSkillTimes;
    public static string FREE_ALL_SKILL_TIMES = "all-skill-times";
    public int freeAllSkillTimes {
        get {
            return _freeAllSkillTimes;
        }
        set {
            if (_freeAllSkillTimes != value) {
                _freeAllSkillTimes = value;
                changeProperty(FREE_ALL_SKILL_TIMES);
            }
        }
    }

    /// <summary>
    /// IsShowNewbieEquip reads this as DateTime ticks.
    /// </summary>
    public long lastNewbieEquipTime;
    public static string NEWBIT_EQUIP_TIME = "newbie-equip-time";
    private int _newbieEquipTime;
    public int newbieEquipTime {
        get {
            return _newbieEquipTime;
        }
        set {
            if (_newbieEquipTime != value) {
                _newbieEquipTime = value;
                changeProperty(NEWBIT_EQUIP_TIME);
            }
        }
    }

    public int VedioCoinMax;
    public int VedioDiamondMax;
    public int VedioDialMax;
    public int VedioReviveMax;
    public int VedioBossReviveMax;
    public int VedioChestMax;

    public bool IsLogoned;

    public int videoTimes;

    public int screenTimes;

    public bool IsMoved;

    public bool IsKilled;

    public int winTimes;

    /// <summary>
    /// True while newbieEquipTime is below 7 and Utils.SameDay says the last time is not today. new
    /// DateTime(long) reads its argument as ticks, so a Unix timestamp here would be misread.
    /// Example: a count of 6 and a last time from an earlier day give true.
    /// </summary>
    public bool IsShowNewbieEquip() {
        return newbieEquipTime < 7 && !Utils.SameDay(new DateTime(lastNewbieEquipTime), DateTime.Now);
    }

    public const string SHOW_COIN_EFFECT = "show-coin-effect";
    public void ShowCoinEffect(Vector3 startPos) {
        // startPos is passed to changeProperty along with the event name.
        changeProperty(SHOW_COIN_EFFECT, startPos);
    }

    public const string SHOW_DIAMOND_EFFECT = "show-diamond-effect";
    public void ShowDiamondEffect(Vector3 startPos) {
        changeProperty(SHOW_DIAMOND_EFFECT, startPos);
    }
}
