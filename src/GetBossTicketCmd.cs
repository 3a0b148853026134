/*
 * Builds the boss ticket reward locally without any request: one item 20006, count 1, with level,
 * quality, getType and boxType all 0. The promise is resolved, and then the current time is stored
 * under "boss_ticket".
 */
using System;
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json;
using RSG;

public class GetBossTicketCmd : MsgCmd {

    public GetBossTicketCmd(GameApp _app) : base(_app) {
    }
    public override string GetMain() {
        return "";
    }

    public override string GetSub() {
        throw new NotImplementedException();
    }

    public override void Receive(params object[] args) {
    }

    public override IPromise<object> Send(params object[] args) {
        Promise<object> promise = new Promise<object>();
        List<RewardInfo> rewardInfoList = new List<RewardInfo>();
        ItemConfig itemConfig = app.configData.itemConfig[20006];
        RewardInfo rewardInfo = new RewardInfo();
        rewardInfo.ItemId = 20006;
        rewardInfo.Count = 1;
        rewardInfo.Level = 0;
        rewardInfo.Quality = 0;
        rewardInfoList.Add(rewardInfo);
        RewardData rewardData = new RewardData();
        rewardData.getType = 0;
        rewardData.rewardList = rewardInfoList;
        rewardData.boxType = 0;
        promise.Resolve(rewardData);

        // The promise is already resolved here, but callers attach Then after Send returns, so
        // their handlers run after this date is stored.
        app.localStorageSystem.SetDate("boss_ticket", DateTime.Now);

        return promise;
    }
}
