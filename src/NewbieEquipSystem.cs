/*
 * NewbieEquipSystem puts the newbie equipment popup on the UI layer and shows an interstitial ad
 * when it starts. GetNewbieEquipCmd rolls that offer's rewards. For each box ID in the current
 * item config's Param, it keeps box entries whose LevelRange is empty or holds the player's level,
 * and picks one by weight. It then advances newbieEquipTime, stamps lastNewbieEquipTime in ticks
 * and resolves synchronously with a RewardData.
 */
using System;
using System.Collections.Generic;
using RSG;
using Newtonsoft.Json.Linq;
using UnityEngine.UI;
using UnityEngine;
using System.Numerics;

public class NewbieEquipSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject view = GameObject.Instantiate(app.assetSystem.LoadGameObject("NewbieEquip/Prefabs/NewbieEquipView"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<NewbieEquipMediator>());
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}

public class GetNewbieEquipCmd : MsgCmd
{
    public GetNewbieEquipCmd(GameApp _app) : base(_app)
    {
    }
    public override string GetMain()
    {
        return "";
    }
    public override string GetSub()
    {
        throw new NotSupportedException();
    }
    public override void Receive(params object[] args)
    {
    }
    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        List<RewardInfo> rewardInfoList = new List<RewardInfo>();
        ProductInfo product = app.appData.iapData.GetProductByProductId("product_1");
        ItemConfig config = app.configData.itemConfig[1020 + app.appData.userInfo.newbieEquipTime];
        for (int i = 0; i < config.Param.Count; i++)
        {
            BoxConfig box = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[config.Param[i]].FindAll((BoxConfig box) =>
            {
                return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
            }));
            // An entry with ItemId 0 adds no reward, so the list can be shorter than Param.
            if (box.ItemId!= 0)
            {
                RewardInfo reward = new RewardInfo();
                reward.ItemId = box.ItemId;
                reward.Count = box.ItemNum;
                reward.Level = box.Level;
                reward.Quality = box.Quality;
                rewardInfoList.Add(reward);
                // When the looked-up product has isAdReward or isIapRewarded set, the same
                // RewardInfo object is appended a second time.
                if (product.isAdReward || product.isIapRewarded)
                {
                    rewardInfoList.Add(reward);
                }
            }
        }

        RewardData rewardData = new RewardData();
        rewardData.getType = 0;
        rewardData.rewardList = rewardInfoList;
        rewardData.boxType = 0;
        // Advancing newbieEquipTime makes the next offer, in both the mediator and this command,
        // read the following item config.
        app.appData.userInfo.newbieEquipTime++;
        app.appData.userInfo.lastNewbieEquipTime = DateTime.Now.Ticks;
        app.appData.userInfo.commit();
        promise.Resolve(rewardData);
        return promise;
    }
}
