/*
 * Indexes owned weapon skins by weapon type and finds a skin by id, or the one in use for a type.
 * The dictionary must already hold a list for every type asked about, because its indexer throws
 * KeyNotFoundException for a missing key.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WeaponSkinData : IData {
    public Dictionary<WeaponType, List<WeaponSkinInfo>> weaponSkins = new Dictionary<WeaponType, List<WeaponSkinInfo>>();

    internal WeaponSkinInfo GetSkinById(GameApp app, int skinId) {
        SkinConfig skinConfig = app.configData.skinConfigs[skinId];
        return GetSkinById(weaponSkins[skinConfig.Type], skinConfig.ID);
    }

    public static WeaponSkinInfo GetSkinById(List<WeaponSkinInfo> list, int id) {
        int count = list.Count;
        for (int i = 0; i < count; i++) {
            if (list[i].ID == id) {
                return list[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first skin in the type's list whose config type matches and whose state is 2, or
    /// null. Each entry's config must be assigned.
    /// </summary>
    public WeaponSkinInfo GetUsedSkinByType(WeaponType type) {
        for (int i = 0; i < weaponSkins[type].Count; i++) {
            if (weaponSkins[type][i].config.Type == type)
                if (weaponSkins[type][i].state == 2)
                    return weaponSkins[type][i];
        }
        return null;
    }

    public bool HasNewSkin(WeaponType type) {
        return false;
    }
}
