/*
 * Holds purchase state: the fixed shop order, pending orders, saved product records and ad
 * counters. The counter setters raise TOTAL_AD_CHANGE or TODAY_AD_CHANGE only when the value
 * changes, and the shop panel and item mediators listen to these.
 */
using System;
using RSG;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;


public class IapData : IData
{
    /// <summary>
    /// Not serialized, so display order always comes from this list; IAPMediator pairs its items
    /// with it by index.
    /// </summary>
    [JsonIgnore]
    //商品列表
    public List<string> productsList = new List<string>
    {
        "product_3",//月卡
        "product_4",//广告
        "product_1",//小礼包
        "product_6",//皮肤礼包
        "product_2",//大礼包
    };
    [JsonIgnore]
    //未确认的订单
    public List<OrderInfo> orders = new List<OrderInfo>();
    //已购买的商品
    public List<ProductInfo> products = new List<ProductInfo>();
    public int IAP_Product2_Reward_Count;
    public long IAP_Ad_Wipe_Time;
    public const string TOTAL_AD_CHANGE = "TOTAL_AD_CHANGE";
    private int _totalAdCount;
    public const string TODAY_AD_CHANGE = "TODAY_AD_CHANGE";
    private int _todayAdCount;
    //总广告播放次数
    public int totalAdCount
    {
        get { return _totalAdCount; }
        set
        {
            if(value != _totalAdCount) {
                _totalAdCount = value;
                changeProperty(TOTAL_AD_CHANGE);
            }
        }
    }
    //今日广告播放次数
    public int todayAdCount
    {
        get { return _todayAdCount; }
        set
        {
            if(value != _todayAdCount) {
                _todayAdCount = value;
                changeProperty(TODAY_AD_CHANGE);
            }
        }
    }

    public ProductInfo GetProductByProductId(string id)
    {
        ProductInfo productInfo = null;
        for(int i = 0; i < products.Count; i++)
        {
            if(products[i].productId == id)
            {
                productInfo = products[i];
                break;
            }
        }

        return productInfo;
    }

    /// <summary>
    /// Returns the first matching order that is Complete; without one it returns the last matching
    /// order, or null when none match. With pending orders A then B for one id, B is returned.
    /// </summary>
    public OrderInfo GetOrderByProductId(string id)
    {
        OrderInfo orderInfo = null;
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i].goods_name == id)
            {
               orderInfo = orders[i];
                if (orderInfo.game_status == OrderState.Complete)
                {
                    return orderInfo;
                }
            }
        }
        return orderInfo;
    }

    /// <summary>
    /// Finds the first order whose sp_order equals id, or null.
    /// </summary>
    public OrderInfo GetOrderByOrder(string id)
    {
        OrderInfo orderInfo = null;
        for (int i = 0; i < orders.Count; i++)
        {
            if (orders[i].sp_order == id)
            {
                orderInfo = orders[i];
                break;
            }
        }
        return orderInfo;
    }
    public const string STATUS_CHANGE = "status-chang";

    /// <summary>
    /// Raises STATUS_CHANGE without changing any field; IAPProductCmd calls it after hiding the
    /// banner for product_3 and product_4.
    /// </summary>
    public void ChangeStatus()
    {
        changeProperty(STATUS_CHANGE);
    }
}
