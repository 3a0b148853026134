/*
 * Pays out the rank reward recorded on a RankInfo passed as the first argument, then records the
 * claim. The reward config is found by the entry's LastRewardId, after which that id is cleared
 * and RewardState set to 1. Diamond items are added to the user's diamond count. Other items are
 * merged into an existing stack with the same config ID or added as a new item. The whole rank
 * data is then written back under the storage key GetRankDataCmd reads, and per-career events are
 * sent through cpsSystem.
 */
using System;
using RSG;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

public class GetRankRewardCmd : MsgCmd
{
    public GetRankRewardCmd(GameApp _app):base(_app)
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
        RankInfo info = args[0] as RankInfo;

        RankRewardConfig cfg = null;
        if (info.LastRewardId != 0)
        {
           
            cfg = app.configData.rankRewardConfigs.Find((RankRewardConfig  cfg) => 
            {
                return cfg.ID == info.LastRewardId;
            });
            info.LastRewardId = 0;
            info.RewardState = 1;
            info.commit();
        }

        // Rewards and Nums are parallel lists: Rewards[i] is an item config ID and Nums[i] is its
        // amount.
        for (int i = 0; i < cfg.Rewards.Count; i++)
        {
            var itemConfig = app.configData.itemConfig[cfg.Rewards[i]];
            var type = itemConfig.Type;
            if (type == ItemType.Diamond)
            {
                app.appData.userInfo.diamonds += cfg.Nums[i];
                app.appData.userInfo.commit();
            }
            else
            {
                ItemInfo item = ItemUtils.CreateItem(app,itemConfig.ID,cfg.Nums[i],0,itemConfig.Quality);
                ItemInfo held=app.appData.itemData.GetItemByConfigId(itemConfig.ID);
                if (held != null)
                {
                    held.count += item.count;
                    held.commit();
                }
                else
                {
                    app.appData.itemData.AddItem(item);
                    app.appData.itemData.commit();
                }
            }
        }
        // Saving after the payout keeps the cleared LastRewardId and the new RewardState in
        // storage.
        app.localStorageSystem.SetString("rank" , JsonConvert.SerializeObject( app.appData.rankData , Formatting.Indented));

        // Each career sends one general event and at most one rank-bracket event. Ranks 1-3, 4-10
        // and 11-15 each have their own event, e.g. rank 12 falls in the third bracket, and ranks
        // above 15 send only the general one.
        switch (cfg.Career)
        {
            case CareerType.Warrior:
            app.cpsSystem.EventRequest("80002", "1");     
            if (info.Rank <= 3) {
                app.cpsSystem.EventRequest("80005","1");
            } else if (info.Rank <= 10) {
                app.cpsSystem.EventRequest("80006","1");
            } else if (info.Rank <= 15) {
                app.cpsSystem.EventRequest("80007","1");
            }
            break;
            case CareerType.Archer:
            app.cpsSystem.EventRequest("80004","1");         
            if (info.Rank <= 3) {
                app.cpsSystem.EventRequest("80008","1");
            } else if (info.Rank <= 10) {
                app.cpsSystem.EventRequest("80009","1");
            } else if (info.Rank <= 15) {
                app.cpsSystem.EventRequest("80010","1");
            }
            break;
            case CareerType.Wizard:
            app.cpsSystem.EventRequest("80003","1");     
            if (info.Rank <= 3) {
                app.cpsSystem.EventRequest("80011","1");
            } else if (info.Rank <= 10) {
                app.cpsSystem.EventRequest("80012","1");
            } else if (info.Rank <= 15) {
                app.cpsSystem.EventRequest("80013","1");
            }
            break;
        }
        promise.Resolve(null);
        return promise;
    }
}
