/*
 * Tracks one weapon skin's id, state, fragment count and config, and passes STATE_CHANGE only when
 * state actually changes.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

[Serializable]
public class WeaponSkinInfo : IData {
    public int ID;
    //未解锁  已解锁  已解锁已装备
    public const string STATE_CHANGE = "state-change";
    private int _state;
    public int state {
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

    [JsonIgnore]
    public SkinConfig config;

    /// <summary>
    /// Leaves config null. Because config is JsonIgnore, it has to be assigned before
    /// GetCareerNameByType or GetUsedSkinByType reads it.
    /// </summary>
    public WeaponSkinInfo() {

    }
    public WeaponSkinInfo(SkinConfig config) {
        this.config = config;
        ID = config.ID;
        // _state already starts at 0, so this assignment passes no event.
        state = 0;
        fragment = config.Fragment;
    }

    public int fragment;

    private const string archer = "archer";
    private const string warrior = "warrior";
    private const string wizard = "wizard";
    /// <summary>
    /// Only Arch, Sword and Wand map to a career label; Axe, Dagger and every other type give an
    /// empty string.
    /// </summary>
    public string GetCareerNameByType() {
        switch (config.Type) {
            case WeaponType.Arch:
                return AppData.GetLangStr(archer);
            case WeaponType.Sword:
                return AppData.GetLangStr(warrior);
            case WeaponType.Wand:
                return AppData.GetLangStr(wizard);
        }

        return "";
    }
}
