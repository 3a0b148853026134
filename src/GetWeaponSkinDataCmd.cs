/*
 * Restores the weapon skin collection from local storage, using the key that SaveWeaponSkinDataCmd
 * writes. When nothing is stored, it fills the in-memory collection and saves it at once. Either
 * way, createWeaponSkins then adds a skin for every configured entry not yet held, so saved
 * progress is kept and newly configured skins still appear. The returned promise is already
 * resolved when Send returns.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;

public class GetWeaponSkinDataCmd : MsgCmd
{
    public GetWeaponSkinDataCmd(GameApp _app)
        : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        string weaponSkin = app.localStorageSystem.GetString("WeaponSkin");
        if (!string.IsNullOrEmpty(weaponSkin))
        {
            // After deserializing, each stored skin's config is looked up again in skinConfigs by
            // the skin's ID.
            app.appData.weaponSkinData = JsonConvert.DeserializeObject<WeaponSkinData>(weaponSkin);
            app.appData.weaponSkinData.commit();
            foreach (var pair in app.appData.weaponSkinData.weaponSkins)
            {
                for (var i = 0; i < pair.Value.Count; i++)
                {
                    pair.Value[i].config = app.configData.skinConfigs[pair.Value[i].ID];
                }
            }

            createWeaponSkins(app.appData.weaponSkinData.weaponSkins);
        }
        else
        {
            var weaponSkins = app.appData.weaponSkinData.weaponSkins;
            createWeaponSkins(weaponSkins);
            // With nothing stored yet, the freshly built collection is saved, so the next Send
            // takes the stored branch.
            new SaveWeaponSkinDataCmd(app).Send();
        }

        AppLog.Log.Invoke("武器皮肤数据");
        promise.Resolve(null);
        return promise;
    }

    /// <summary>
    /// Skins are grouped by config.Type, and a missing list is created first. An ID already in its
    /// list is left untouched, so running this again adds nothing and keeps each existing skin's
    /// state.
    /// </summary>
    private void createWeaponSkins(Dictionary<WeaponType, List<WeaponSkinInfo>> weaponSkins)
    {
        foreach (var config in app.configData.skinConfigs.Values)
        {
            if (!weaponSkins.ContainsKey(config.Type))
            {
                weaponSkins[config.Type] = new List<WeaponSkinInfo>();
            }

            if (WeaponSkinData.GetSkinById(weaponSkins[config.Type], config.ID) == null)
            {
                var skin = new WeaponSkinInfo(config);
                weaponSkins[config.Type].Add(skin);
            }
        }
    }
}
