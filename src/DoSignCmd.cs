/*
 * Claims the next day of the main sign-in track and builds the reward for it. It increments
 * signInfo.day, stamps the time, reports the event for that day and saves "sign_info" before
 * building any reward. The SignConfig for the new day is then resolved. If its first item is a
 * known item, every listed item is rewarded and chest items are expanded through getRewardInfo. If
 * its first item is a role, a single hero reward is given instead. The promise resolves
 * synchronously with the RewardData.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using System.Numerics;

public class DoSignCmd : MsgCmd
{
    public DoSignCmd(GameApp _app) : base(_app) { }
    public override string GetMain()
    {
        return "api/doSgin";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();

        // Day is incremented first, so a fresh record at day 0 claims the config keyed 1.
        app.appData.signInfo.day++;
        app.appData.signInfo.lastSignTime = DateTime.Now.Ticks;
        app.appData.signInfo.commit();
        app.cpsSystem.EventRequest("" + (11100 + app.appData.signInfo.day), "1");

        app.localStorageSystem.SetString("sign_info", JsonConvert.SerializeObject(app.appData.signInfo, Formatting.Indented));

        RewardData data = new RewardData();
        data.rewardList = new List<RewardInfo>();

        SignConfig config;
        app.configData.signConfig.TryGetValue(app.appData.signInfo.day, out config);

        ItemConfig itemConfig;
        // Only the first configured item decides between the item branch and the hero branch.
        app.configData.itemConfig.TryGetValue(config.Items[0], out itemConfig);

        // Whether product_1 is ad-rewarded or IAP-rewarded decides if every non-chest reward is
        // doubled.
        ProductInfo info = app.appData.iapData.GetProductByProductId("product_1");

        //处理物品奖励
        if (itemConfig != null)
        {
            data.getType = 0;
            int allItemNum = config.Items.Count;
            for (int i = 0; i < allItemNum; i++)
            {
                RewardInfo reward = new RewardInfo();
                reward.Count = config.Nums[i];
                reward.ItemId = config.Items[i];

                // Each entry is opened as a chest or given as it is by its own type.
                if (app.configData.itemConfig.TryGetValue(reward.ItemId, out itemConfig) && itemConfig.Type == ItemType.Chest)
                {
                    data.getType = 0;
                    data.boxType = 0;
                    getRewardInfo((int)reward.Count, reward.ItemId, data, info);
                    continue;
                }

                data.rewardList.Add(reward);

                // Doubling adds the same RewardInfo object a second time rather than a copy.
                if (info.isAdReward || info.isIapRewarded)
                {
                    data.rewardList.Add(reward);
                }
            }
        }
        //处理英雄奖励
        else if (app.configData.roleConfig.ContainsKey(config.Items[0]))
        {
            RewardInfo reward = new RewardInfo();
            reward.Count = 1;
            reward.ItemId = config.Items[0];
            data.rewardType = 1;
            data.rewardList.Add(reward);
        }

        p.Resolve(data);

        return p;
    }

    /// <summary>
    /// Opens a chest count times. Each id in the chest's Param is one weighted draw among that
    /// box's entries whose LevelRange is empty or contains the user's level. A drawn entry with
    /// ItemId 0 yields nothing. For example, count 2 with three box ids gives up to six rewards, or
    /// twelve when doubled.
    /// </summary>
    private void getRewardInfo(int count, int itemId, RewardData data, ProductInfo productInfo)
    {
        BoxConfig boxConfig;
        // The indexer is safe here because Send only calls this after TryGetValue found the id.
        ItemConfig boxItemConfig = app.configData.itemConfig[itemId];

        for (int i = 0; i < count; i++)
        {
            for (int j = 0; j < boxItemConfig.Param.Count; j++)
            {
                RewardInfo reward = new RewardInfo();

                boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[boxItemConfig.Param[j]].FindAll(delegate (BoxConfig box)
                {
                    return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                }));

                if (boxConfig.ItemId != 0)
                {
                    reward.ItemId = boxConfig.ItemId;
                    reward.Count = boxConfig.ItemNum;
                    reward.Level = boxConfig.Level;
                    reward.Quality = boxConfig.Quality;
                    data.rewardList.Add(reward);
                    if (productInfo.isAdReward || productInfo.isIapRewarded)
                    {
                        data.rewardList.Add(reward);
                    }
                }
            }
        }
    }
}
