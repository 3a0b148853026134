/*
 * One dan reward entry holding its id, a claimed state and its DanConfig. The config is not kept
 * with the stored entry and is reattached by id after loading.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

public class DanRewardInfo :IData{

    public const string STATE_CHANGE = "state_change";



    public int id;

    private bool _state = false;
    /// 领取状态
    public bool state {
        get => _state;
        set {
            // The event fires only on a real change, so setting false on a new entry raises
            // nothing.
            if (_state != value) {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    [NonSerialized]
    public DanConfig config;
}
