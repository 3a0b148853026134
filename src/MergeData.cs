using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json;

/// <summary>
/// The merge board: its slots, the highest weapon level merged, and how many of each weapon were
/// bought, which raises its price. Each weapon on the board earns its Income every INCOME_TIME
/// seconds while the game runs.
/// </summary>
public class MergeData : IData, UpdateAble
{
    public const int INCOME_TIME = 7;
    public const int FIRST_WEAPON = 10001;

    public List<SlotInfo> slots = new List<SlotInfo>();
    // The last open slot; the slots after it hold locks.
    public int unlockIndex;
    public Dictionary<int, int> buyCounts = new Dictionary<int, int>();

    private int _MergeLevel = 1;
    public int MergeLevel
    {
        get { return _MergeLevel; }
        set
        {
            if (_MergeLevel != value)
            {
                _MergeLevel = value;
                changeProperty("mergelevel-change");
            }
        }
    }

    /// <summary>
    /// The highest weapon the shop sells: three levels below the merge level, never below the
    /// first weapon.
    /// </summary>
    [JsonIgnore]
    public int UnlockId
    {
        get { return System.Math.Max(FIRST_WEAPON, FIRST_WEAPON - 1 + MergeLevel - 3); }
    }

    [JsonIgnore]
    public bool isInBattleSence;
    [JsonIgnore]
    public bool isInNewWeaponShow;
    [JsonIgnore]
    public UserInfo userInfo;
    [JsonIgnore]
    public ItemConfig videoBoxConfig;
    // A video box was just claimed: the next one waits a full VIDEO_BOX_TIME.
    [JsonIgnore]
    public bool isRefreshVideoBox;

    public const int VIDEO_BOX_TIME = 60;
    public const int VIDEO_BOX = 1003;
    private int videoBoxTime;

    public int GetBuyCount(int id)
    {
        int count;
        buyCounts.TryGetValue(id, out count);
        return count;
    }

    public void AddBuyCount(int id)
    {
        buyCounts[id] = GetBuyCount(id) + 1;
        changeProperty("buy-count-change");
    }

    /// <summary>
    /// A weapon's coin price rises by 7% with each one bought.
    /// </summary>
    public BigInteger GetCurrentPrice(int id, long gold)
    {
        BigInteger price = gold;
        for (int i = GetBuyCount(id); i > 0; i--)
        {
            price = price * 107 / 100;
        }
        return price;
    }

    /// <summary>
    /// A weapon's diamond price rises by add with each one bought.
    /// </summary>
    public int GetDiamondPrice(int id, int diamond, int add)
    {
        return diamond + add * GetBuyCount(id);
    }

    public SlotInfo GetEmptySlot()
    {
        return slots.Find(slot => slot.propItemInfo == null);
    }

    /// <summary>
    /// What the weapons on the board earn together every INCOME_TIME seconds.
    /// </summary>
    public BigInteger GetTotalIncome()
    {
        return slots.Where(IsEarning).Aggregate(BigInteger.Zero, (sum, slot) => sum + slot.propItemInfo.config.Income);
    }

    private static bool IsEarning(SlotInfo slot)
    {
        return slot.propItemInfo != null && slot.propItemInfo.config.EquipType == EquipType.Weapon;
    }

    public void frameUpdate(float delta)
    {
    }

    /// <summary>
    /// The board earns, and every VIDEO_BOX_TIME seconds a video box comes to an empty open slot
    /// while none lies there, once weapons of level 3 are merged: the box offers one two levels
    /// below the merge level.
    /// </summary>
    public void secondUpdate()
    {
        if (isRefreshVideoBox)
        {
            isRefreshVideoBox = false;
            videoBoxTime = 0;
        }
        if (++videoBoxTime >= VIDEO_BOX_TIME && MergeLevel > 2 && !slots.Exists(s => s.propItemInfo != null && s.propItemInfo.PropId == VIDEO_BOX))
        {
            SlotInfo empty = GetEmptySlot();
            if (empty != null)
            {
                videoBoxTime = 0;
                empty.propItemInfo = new PropItemInfo(ItemType.Solid_Box, VIDEO_BOX, 1);
                empty.propItemInfo.config = videoBoxConfig;
                empty.commit();
            }
        }
        foreach (var slot in slots.Where(IsEarning))
        {
            slot.time++;
            if (slot.time >= INCOME_TIME)
            {
                slot.time = 0;
                long income = slot.propItemInfo.config.Income;
                userInfo.coin = (BigInteger.Parse(userInfo.coin) + income).ToString();
                slot.changeProperty("add-money", income);
                slot.commit();
                userInfo.commit();
            }
        }
    }
}
