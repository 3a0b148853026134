/*
 * Writes the whole weapon skin collection to local storage as indented JSON, under the key that
 * GetWeaponSkinDataCmd reads back. The storage call is made inside Send, before the returned
 * promise resolves.
 */
using RSG;
using UnityEngine;
using Newtonsoft.Json;

public class SaveWeaponSkinDataCmd : MsgCmd
{
    public SaveWeaponSkinDataCmd(GameApp _app) : base(_app)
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

        app.localStorageSystem.SetString("WeaponSkin",
            JsonConvert.SerializeObject(app.appData.weaponSkinData, Formatting.Indented));
        promise.Resolve(null);

        AppLog.Log.Invoke("保存武器皮肤数据");
        return promise;
    }
}
