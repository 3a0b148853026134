/*
 * Writes the current dan reward list as indented JSON under "dan_info", the key
 * GetDanRewardDataCmd reads, and resolves immediately with null.
 */
using System;
using Newtonsoft.Json;
using RSG;

public class SaveUserDanInfoCmd : MsgCmd {
    public SaveUserDanInfoCmd(GameApp _app) : base(_app) {
    }


    public void frameUpdate(float delta) {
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
        app.localStorageSystem.SetString("dan_info", JsonConvert.SerializeObject(app.appData.danRewardData.list, Formatting.Indented));
        promise.Resolve(null);

        return promise;
    }
}
