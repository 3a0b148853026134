/*
 * Holds the shop item slots, a refresh counter, the next refresh deadline and a free-claim count.
 * limitTime and ShopItemFreeCount raise TIME_CHANGE and FREE_COUNT_CHANGE only when the value
 * actually changes. On ShopItemInfo, both id and receiveStatus raise ITEM_CHANGE, so
 * ShopItemMediator redraws when either one changes.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShopItemsData : IData
{
    public static string TIME_CHANGE = "time-change";
    public static string FREE_COUNT_CHANGE = "free-count-change";
    public List<ShopItemInfo> shopItemDatas;
    private long _limitTime;

    /// <summary>
    /// Incremented on each RefreshShopItemsCmd.Send.
    /// </summary>
    public int refreshCount;

    private int _ShopItemFreeCount;

    public long limitTime
    {
        get
        {
            return _limitTime;
        }
        set
        {
            if (_limitTime != value)
            {
                _limitTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }

    public int ShopItemFreeCount
    {
        get { return _ShopItemFreeCount; }
        set
        {
            if(_ShopItemFreeCount != value)
            {
                _ShopItemFreeCount = value;
                changeProperty(FREE_COUNT_CHANGE);
            }
        }
    }
}

public class ShopItemInfo : IData
{
    public static string ITEM_CHANGE = "item-change";
    private int _id;
    /// <summary>
    /// 0 means unclaimed and 1 means claimed, as RefreshShopItemsCmd and ShopItemMediator use it.
    /// </summary>
    private int _receiveStatus;

    /// <summary>
    /// Taken from the chosen BoxConfig and saved to JSON; ShopItemMediator looks it up in the item
    /// table.
    /// </summary>
    public int itemId;
    public int level;
    public int quality;

    // not save json
    [Newtonsoft.Json.JsonIgnore]
    public ShopItemConfig config;

    public int id
    {
        get
        {
            return _id;
        }
        set
        {
            if (_id != value)
            {
                _id = value;
                changeProperty(ITEM_CHANGE);
            }
        }
    }

    public int receiveStatus
    {
        get
        {
            return _receiveStatus;
        }
        set
        {
            if (_receiveStatus != value)
            {
                _receiveStatus = value;
                changeProperty(ITEM_CHANGE);
            }
        }
    }
}        
