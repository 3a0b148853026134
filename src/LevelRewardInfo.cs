/*
 * Per-level reward entry whose ID and two flags are saved while config is skipped by JSON and
 * reattached on load; either flag raises STATE_CHANGE only on an actual change.
 */
using System;
using RSG;
using Random = UnityEngine.Random;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public class LevelRewardInfo : IData
{
    public int ID;
    [JsonIgnore]
    public const string STATE_CHANGE = "state-change";

    private bool _state;
    private bool _state2;

    [JsonIgnore]
    public PlayerExpConfig config;
    public bool state
    { 
        get { return _state; } 
        set { if(value != _state) { _state = value; changeProperty(STATE_CHANGE); } } 
    }
    public bool state2
    {
        get { return _state2; }
        set { if (value != _state2) { _state2 = value; changeProperty(STATE_CHANGE); } }
    }
}
