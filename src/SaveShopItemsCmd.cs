/*
 * Writes the whole shopItemsData to local storage under "shop_items" as indented JSON, leaving out
 * JsonIgnore fields such as each slot's config. It returns an already resolved promise holding 1.
 */
using RSG;
using LitJson;
using System;
using Newtonsoft.Json;
using DG.Tweening;


public class SaveShopItemsCmd : MsgCmd
{
    public SaveShopItemsCmd(GameApp _app) : base(_app)
    {

    }

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();

        string json = JsonConvert.SerializeObject(app.appData.shopItemsData, Newtonsoft.Json.Formatting.Indented);

        app.localStorageSystem.SetString("shop_items", json);

        promise.Resolve(1);

        return promise;
    }
}     
