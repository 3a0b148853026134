/*
 * Rerolls every shop item slot and resets the refresh deadline. For each ShopItemInfo, Send
 * weights all configs at the slot's position and picks one. It then keeps that config's boxes that
 * have no level range or whose range contains the user's level, and picks one of those by weight.
 * The chosen item, level and quality are written back and the slot is marked unclaimed. A slot
 * stays unchanged when no box qualifies or the picked box has ItemId 0. Afterwards Send counts the
 * refresh, sets limitTime, saves through SaveShopItemsCmd and resolves with 1.
 */
using System.Collections.Generic;
using RSG;
using LitJson;
using System;
using Newtonsoft.Json;
using DG.Tweening;


public class RefreshShopItemsCmd : MsgCmd, UpdateAble
{
    private Dictionary<ShopItemConfig, int> oneShopItemDefines = new Dictionary<ShopItemConfig, int>();

    public RefreshShopItemsCmd(GameApp _app) : base(_app)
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

        for (int i = 0; i < app.appData.shopItemsData.shopItemDatas.Count; i++)
        {
            ShopItemInfo shopItemInfo = app.appData.shopItemsData.shopItemDatas[i];

            // Cleared for each slot, because each slot draws only from configs at its own
            // position; a slot at position 2 only sees position-2 configs.
            oneShopItemDefines.Clear();
            foreach (var it in app.configData.shopItemConfigs)
            {
                if (it.Value.Pos == shopItemInfo.config.Pos)
                {
                    oneShopItemDefines.Add(it.Value, it.Value.Weight);
                }
            }

            ShopItemConfig config = Utils.CalcWeightSection<ShopItemConfig>(oneShopItemDefines);

            List<BoxConfig> boxConfigs = app.configData.boxByBoxIdConfigs[config.ItemID];

            boxConfigs = boxConfigs.FindAll((box) => {
                // An empty LevelRange lets every level qualify; otherwise the user's level must
                // appear in the list.
                return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
            });

            if (boxConfigs.Count > 0)
            {
                BoxConfig boxConfig = Utils.GetItemByWeight<BoxConfig>(boxConfigs);
                if (boxConfig.ItemId != 0)
                {
                    shopItemInfo.id = config.ID;
                    shopItemInfo.config = config;
                    shopItemInfo.itemId = boxConfig.ItemId;
                    shopItemInfo.level = boxConfig.Level;
                    shopItemInfo.quality = boxConfig.Quality;
                    // 0 marks the slot unclaimed; ShopItemMediator treats 1 as sold out.
                    shopItemInfo.receiveStatus = 0;
                    shopItemInfo.commit();
                }
            }
        }

        app.appData.shopItemsData.refreshCount++;
        app.appData.shopItemsData.limitTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
        app.appData.shopItemsData.commit();

        new SaveShopItemsCmd(app).Send();

        promise.Resolve(1);

        return promise;
    }

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {
        // The deadline is pushed forward here, then Send sets it again from the same localTime.
        if (app.appData.shopItemsData.limitTime <= app.updateSystem.localTime)
        {
            app.appData.shopItemsData.limitTime = app.updateSystem.localTime + app.configData.gameConfig[7].Value * 1000;
            app.appData.shopItemsData.commit();

            this.Send();
        }
    }
}        
