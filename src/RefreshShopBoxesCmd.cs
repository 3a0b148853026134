/*
 * Rerolls the first shop box and schedules the next reroll. Send weights every box config at
 * position 4 by its Weight and picks one through Utils.CalcWeightSection. It writes the pick into
 * shopBoxesData.list[0] and sets woodTime to localTime plus gameConfig[7].Value × 1000. Finally it
 * saves the list and that time to local storage. Once registered with the update loop,
 * secondUpdate calls Send whenever woodTime has passed.
 */
using System.Collections.Generic;
using RSG;
using LitJson;
using System;
using Newtonsoft.Json;
using DG.Tweening;


public class RefreshShopBoxesCmd : MsgCmd, UpdateAble
{
    /// <summary>
    /// Cleared at the start of each Send, so a repeated call does not add duplicate keys left over
    /// from the previous run.
    /// </summary>
    private Dictionary<ShopItemConfig, int> oneShopBoxDefines = new Dictionary<ShopItemConfig, int>();

    public RefreshShopBoxesCmd(GameApp _app) : base(_app)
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
        oneShopBoxDefines.Clear();
        foreach (var it in app.appData.shopBoxesData.shopItemConfigs)
        {
            if (it.Value.Pos == 4)
            {
                oneShopBoxDefines.Add(it.Value, it.Value.Weight);
            }
        }

        ShopItemConfig config = Utils.CalcWeightSection<ShopItemConfig>(oneShopBoxDefines);

        ShopBoxInfo shopBoxInfo = app.appData.shopBoxesData.list[0];
        shopBoxInfo.id = config.ID;
        shopBoxInfo.config = config;
        shopBoxInfo.commit();

        app.appData.shopBoxesData.woodTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
        app.appData.shopBoxesData.commit();

        // Newtonsoft skips the JsonIgnore config, so each saved ShopBoxInfo keeps only its id.
        string json = JsonConvert.SerializeObject(app.appData.shopBoxesData.list, Newtonsoft.Json.Formatting.Indented);
        app.localStorageSystem.SetString("shop_boxes", json);
        app.localStorageSystem.SetFloat("shop_box_refresh_time", app.appData.shopBoxesData.woodTime);

        return null;
    }

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {
        if (app.appData.shopBoxesData.woodTime <= app.updateSystem.localTime)
        {
            app.appData.shopBoxesData.woodTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
            app.appData.shopBoxesData.commit();

            this.Send();
        }
    }
}
