/*
 * Loads level reward progress from local storage into appData, or builds and saves a fresh list
 * when nothing is stored, then sends a CPS event and resolves with null. Stored entries keep only
 * ID and the two flags, so each one gets its config reattached by ID.
 */
using System;
using RSG;
using Random = UnityEngine.Random;
using UnityEngine;
using Newtonsoft.Json;

public class GetLevelRewardCmd : MsgCmd
{
    public GetLevelRewardCmd(GameApp _app) : base(_app)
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
        var data = app.localStorageSystem.GetString("level_reward");
        if (!string.IsNullOrEmpty(data))
        {
            app.appData.levelRewardData = JsonConvert.DeserializeObject<LevelRewardData>(data);
            for (var i = 0; i < app.appData.levelRewardData.list.Count; i++)
            {
                var info = app.appData.levelRewardData.list[i];
                // config is not serialized, so it is looked up again; every stored ID must still
                // exist in playerExpConfigs.
                info.config = app.configData.playerExpConfigs[info.ID];
            }
        }
        else
        {
            for (var i = 0; i < app.configData.playerExpConfigs.Values.Count; i++)
            {
                var item = new LevelRewardInfo();
                // Keys are read as 1 to Count, so the config IDs must run from 1 without gaps.
                item.config = app.configData.playerExpConfigs[i + 1];
                item.ID = item.config.ID;
                item.state = false;
                item.state2 = false;
                item.commit();
                app.appData.levelRewardData.list.Add(item);
            }
            new SaveLevelRewardCmd(app).Send();
        }
        app.cpsSystem.EventRequest("2008","1");
        p.Resolve(null);

        return p;
    }
}
