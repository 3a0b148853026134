/*
 * Turns the DanRewardInfo passed as args[0] into RewardData. Chest items expand: each Param entry
 * picks one box row by weight from rows valid at the player's level. Other items are copied with
 * the count at the same index in Nums. The entry is then marked claimed, the dan list is saved,
 * and the promise resolves with the reward.
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json;
using RSG;

public class GetDanRewardCmd : MsgCmd {
    public GetDanRewardCmd(GameApp _app) : base(_app) {
    }
    public override string GetMain() {
        return "";
    }

    public override string GetSub() {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args) {

    }

    int diamond;
    BigInteger coin = 0;
    public override IPromise<object> Send(params object[] args) {
        Promise<object> promise = new Promise<object>();
        RewardData rewardData = new RewardData();
        int getType = 0;
        int boxType = 0;
        DanRewardInfo info = args[0] as DanRewardInfo;
        List<RewardInfo> rewardInfoList = new List<RewardInfo>();
        for (int i = 0; i < info.config.Items.Count; i++) {
            ItemConfig itemConfig = app.configData.itemConfig[info.config.Items[i]];
            switch (itemConfig.Type) {
                case ItemType.Chest:
                    // getType and boxType end up describing the last chest in the list, and they
                    // stay 0 when there is no chest. boxType is parsed from the chest's Icon text.
                    getType = 1;
                    boxType = int.Parse(itemConfig.Icon);
                    for (int j = 0; j < itemConfig.Param.Count; j++) {
                        RewardInfo rewardInfo = new RewardInfo();

                        BoxConfig boxcfg = Utils.GetItemByWeight<BoxConfig>(app.configData.boxByBoxIdConfigs[itemConfig.Param[j]].FindAll(box => {
                            // A row qualifies when its LevelRange is empty or lists the exact
                            // current level. Example: [1, 2, 3] excludes level 4.
                            return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                        }));
                        // A picked row with ItemId 0 adds nothing, so a chest can yield fewer
                        // rewards than it has Param entries.
                        if (boxcfg.ItemId != 0) {
                            rewardInfo.ItemId = boxcfg.ItemId;
                            rewardInfo.Count = boxcfg.ItemNum;
                            rewardInfo.Level = boxcfg.Level;
                            rewardInfo.Quality = boxcfg.Quality;
                            rewardInfoList.Add(rewardInfo);
                        }
                    }
                    break;
                default:
                    RewardInfo reward = new RewardInfo();
                    reward.ItemId = info.config.Items[i];
                    // Nums is read in parallel with Items, so it must have at least as many
                    // entries.
                    reward.Count = info.config.Nums[i];
                    rewardInfoList.Add(reward);
                    break;
            }
        }
        rewardData.getType = getType;
        rewardData.rewardList = rewardInfoList;
        rewardData.boxType = boxType;
        // The state is set before the save so the stored list already shows the entry as claimed;
        // the setter also raises STATE_CHANGE.
        info.state = true;
        new SaveUserDanInfoCmd(app).Send();
        promise.Resolve(rewardData);

        return promise;
    }
}
