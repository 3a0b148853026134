/*
 * Loads the dan reward entries from local storage under "dan_info", or creates new ones when
 * nothing has been saved yet. Then it logs, sends event 2009 and resolves with null.
 */
using System;
using Newtonsoft.Json;
using RSG;

public class GetDanRewardDataCmd : MsgCmd {
    public GetDanRewardDataCmd(GameApp _app) : base(_app) {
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
        //取出上次保存的数据
        string saved = app.localStorageSystem.GetString("dan_info");
        if (!string.IsNullOrEmpty(saved)) {
            // The saved list replaces the current one, and each entry gets its config back by
            // looking up its id.
            app.appData.danRewardData.list = JsonConvert.DeserializeObject<System.Collections.Generic.List<DanRewardInfo>>(saved);
            for (int i = 0; i < app.appData.danRewardData.list.Count; i++) {
                DanRewardInfo danRewardInfo = app.appData.danRewardData.list[i];
                danRewardInfo.config = app.configData.danConfigs[danRewardInfo.id];
            }
        } else {
            // A fresh DanRewardData gets one unclaimed entry per config id from 1 to Count, which
            // requires the danConfigs keys to run without gaps; for example 5 configs give ids 1
            // to 5. The new list is saved at once.
            app.appData.danRewardData = new DanRewardData();
            for (int i = 1; i <= app.configData.danConfigs.Count; i++) {
                DanRewardInfo info = new DanRewardInfo();
                info.id = i;
                info.config = app.configData.danConfigs[i];
                info.state = false;
                info.commit();
                app.appData.danRewardData.list.Add(info);
            }
            new SaveUserDanInfoCmd(app).Send();
        }
        AppLog.Log("段位数据加载完成");

        app.cpsSystem.EventRequest("2009", "1");

        promise.Resolve(null);

        return promise;
    }
}
