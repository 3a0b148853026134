/*
 * Stores one free reward's id and its last claim time as DateTime ticks. Setting lastRewardTime to
 * a different value raises TIME_CHANGE, and FreeItemMediator uses that event to re-check whether
 * today's reward is sold out.
 */
using Newtonsoft.Json;
using System.Numerics;
using UnityEngine;

public class ShopFreeInfo: IData
{
    public static string TIME_CHANGE = "time-change";

    private long _lastRewardTime;
    // 免费物品id（ID从1开始：1->钻石(小)；2->钻石(大)；3->金币(小)；4->金币(大)）
    public int id;

    public long lastRewardTime
    {
        get
        {
            return _lastRewardTime;
        }
        set
        {
            if (_lastRewardTime != value)
            {
                _lastRewardTime = value;
                changeProperty(TIME_CHANGE);
            }
        }
    }
}        
