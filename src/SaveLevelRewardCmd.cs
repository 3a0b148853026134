/*
 * Writes levelRewardData as indented JSON to the "level_reward" key that GetLevelRewardCmd reads,
 * then resolves with null once SetString returns.
 */
using System;
using RSG;
using Random = UnityEngine.Random;
using UnityEngine;
using Newtonsoft.Json;

public class SaveLevelRewardCmd : MsgCmd
{
    public SaveLevelRewardCmd(GameApp _app) : base(_app)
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
        app.localStorageSystem.SetString("level_reward", JsonConvert.SerializeObject(app.appData.levelRewardData, Formatting.Indented));
        p.Resolve(null);

        return p;
    }
}
