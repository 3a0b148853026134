/*
 * Holds the shop box state: the config table given at construction, the box list, per-position
 * purchase counts, an award count and woodTime. woodTime and ShopBoxInfo.id raise their change
 * events only when the new value differs, and ChestItemMediator redraws on these events.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShopBoxesData : IData
{
    public static string TIME_CHANGE = "time-change";
    private long _woodTime;

    public readonly Dictionary<int, ShopItemConfig> shopItemConfigs;
    public List<ShopBoxInfo> list;
    /// <summary>
    /// Keyed by box position. A missing key means no purchases, which the mediators read as 0.
    /// </summary>
    public Dictionary<int, int> boxBuyRecord;

    public int ShopBox2AwardCount;

    public ShopBoxesData(Dictionary<int, ShopItemConfig> shopItemConfigs)
    {
        this.shopItemConfigs = shopItemConfigs;
    }


    public long woodTime
    {
        get
        {
            return _woodTime;
        }
        set
        {
            if (_woodTime != value)
            {
                _woodTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}

public class ShopBoxInfo : IData
{
    public static string ITEM_CHANGE = "item-change";


    private int _id;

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
}        
