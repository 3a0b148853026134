/*
 * Applies the goods of a purchased or ad-claimed product and resolves with what the caller should
 * show. product_1 builds a RewardData from sign-in rewards up to the current day, newbie equipment
 * boxes and three fixed items, and saves item and user data; product_2 unlocks roles, product_3
 * and product_4 hide the banner and raise the status event, and product_6 changes every weapon
 * skin's state. Only product_1 resolves with data; the rest, and unknown or non-string ids,
 * resolve with null.
 */
using System;
using RSG;
using System.Collections.Generic;
using System.Numerics;
using Random = UnityEngine.Random;
using UnityEngine;
public class IAPProductCmd : MsgCmd
{
    public IAPProductCmd(GameApp _app) : base(_app)
    {}

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new System.NotSupportedException();
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var p = new Promise<object>();
        var productId = args[0] as string;
        RewardData data = null;
        switch (productId)
        {
            case "product_1":
                data = new RewardData();
                var infos = new List<RewardInfo>();
                data.getType = 0;
                data.rewardList = infos;
                data.boxType = 0;
                // One pass per sign-in day reached, so day 3 collects days 1 to 3; a day whose
                // first item has no item config is skipped.
                for(int i = 1; i <= app.appData.signInfo.day; i++)
                {
                    SignConfig signConfig;
                    app.configData.signConfig.TryGetValue(i, out signConfig);
                    ItemConfig itemConfig;
                    app.configData.itemConfig.TryGetValue(signConfig.Items[0], out itemConfig);
                    if (itemConfig == null)
                    {
                        continue;
                    }
                    var itemNums = signConfig.Items.Count;

                    for (var j = 0; j < itemNums; j++)
                    {
                        var rewardInfo = new RewardInfo();
                        rewardInfo.Count = signConfig.Nums[j];
                        rewardInfo.ItemId = signConfig.Items[j];
                        // The chest test uses the day's first item config for every item of that
                        // day; chest entries are opened into random rewards instead of being
                        // listed.
                        if (itemConfig.Type == ItemType.Chest)
                        {
                            getRewardInfo((int)rewardInfo.Count, rewardInfo.ItemId, data);
                        }
                        else
                        {
                            infos.Add(rewardInfo);
                        }
                    }
                }
                // Item configs from 1020 upward, one per newbie equipment step; each Param entry
                // is a box id drawn once.
                for (var i = 0; i < app.appData.userInfo.newbieEquipTime; i++)
                {
                    var config = app.configData.itemConfig[1020 + i];
                    for(var j = 0; j < config.Param.Count; j++)
                    {
                        // Only box entries with no level range, or one containing the player's
                        // level, take part in the weighted pick; an ItemId of 0 adds nothing.
                        var box = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[config.Param[j]].FindAll(b => b.LevelRange.Count == 0 || b.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));

                        if (box.ItemId != 0)
                        {
                            var n = new RewardInfo();
                            n.ItemId = box.ItemId;
                            n.Count = box.ItemNum;
                            n.Level = box.Level;
                            n.Quality = box.Quality;
                            infos.Add(n);
                        }
                    }
                }
                // num scales the three fixed items (3, 5 and 3) and is stored as the grant count,
                // which IAPRewardCmd raises by one per later grant until it reaches 7.
                var num = 1;
                var rewardInfo1 = new RewardInfo();
                rewardInfo1.ItemId = 20006;
                rewardInfo1.Count = 3 * num;
                rewardInfo1.Level = 0;
                rewardInfo1.Quality = 0;
                infos.Add(rewardInfo1);
                var rewardInfo2 = new RewardInfo();
                rewardInfo2.ItemId = 20002;
                rewardInfo2.Count = 5 * num;
                rewardInfo2.Level = 0;
                rewardInfo2.Quality = 0;
                infos.Add(rewardInfo2);
                var rewardInfo3 = new RewardInfo();
                rewardInfo3.ItemId = 20001;
                rewardInfo3.Count = 3 * num;
                rewardInfo3.Level = 0;
                rewardInfo3.Quality = 0;
                infos.Add(rewardInfo3);
                app.appData.iapData.IAP_Product2_Reward_Count = num;
                new SaveItemInfoCmd(app).Send();
                new SaveUserInfoCmd(app).Send();
                break;
            case "product_2":
                app.appData.roles.ForEach(r =>
                {
                    // Roles below Unlock by enum order are raised to it; roles at or past it keep
                    // their status.
                    if (r.status < RoleStatus.Unlock)
                    {
                        r.status = RoleStatus.Unlock;
                        r.commit();
                    }
                });
                new SaveRoleInfoCmd(app).Send();
                break;
            case "product_3":
                app.adSystem.HideBanner();
                app.appData.iapData.ChangeStatus();
                app.appData.iapData.commit();
                break;
            case "product_4":
                // Stores the current local time in ticks.
                app.appData.iapData.IAP_Ad_Wipe_Time = DateTime.Now.Ticks;
                new SaveUserInfoCmd(app).Send();
                app.adSystem.HideBanner();
                app.appData.iapData.ChangeStatus();
                app.appData.iapData.commit();
                break;
            case "product_6":
                foreach (var weaponSkins in app.appData.weaponSkinData.weaponSkins)
                {
                    for (var i = 0; i < weaponSkins.Value.Count; i++)
                    {
                        // Every skin of every weapon is set to Purchasing, whatever its previous
                        // state.
                        weaponSkins.Value[i].state = WeaponSkinState.Purchasing;
                        weaponSkins.Value[i].commit();
                    }
                }
                new SaveWeaponSkinDataCmd(app).Send();

                break;
        }
        p.Resolve(data);

        return p;
    }

    /// <summary>
    /// Opens a chest count times: each pass draws one reward per box id in the chest's Param, so
    /// count 2 with three box ids gives up to 6 rewards, appended to data.rewardList.
    /// </summary>
    private void getRewardInfo(int count, int itemId, RewardData data)
    {
        var itemConfig = app.configData.itemConfig[itemId];
        for (var i = 0; i < count; i++)
        {
            for (int j = 0; j < itemConfig.Param.Count; j++)
            {
                var rewardInfo = new RewardInfo();
                var box = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(b => b.LevelRange.Count == 0 || b.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));

                if (box.ItemId != 0)
                {
                    rewardInfo.ItemId = box.ItemId;
                    rewardInfo.Count = box.ItemNum;
                    rewardInfo.Level = box.Level;
                    rewardInfo.Quality = box.Quality;
                    data.rewardList.Add(rewardInfo);
                }
            }
        }
    }
}
