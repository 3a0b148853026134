/*
 * Loads the first sign-in track from "signData", or creates it when nothing is stored. A stored
 * track whose signDay has reached 7 moves to group 2, with signDay reset and both flags cleared on
 * every saved day. Because Sign1Info.config is not serialized, each load reattaches day numbers
 * and configs by position from FindSignGroup. It then logs, reports event "2007" and resolves with
 * null.
 */
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using System.Linq;
using static AppLog;

public class GetSign1Cmd : MsgCmd
{
    public GetSign1Cmd(GameApp _app) : base(_app) { }
    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {

    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();
        string signJson = app.localStorageSystem.GetString("signData");
        if (!string.IsNullOrEmpty(signJson))
        {
            app.appData.sign1Data = JsonConvert.DeserializeObject<Sign1Data>(signJson);

            if (app.appData.sign1Data.signDay >= 7)
            {
                app.appData.sign1Data.group = 2;
                app.appData.sign1Data.signDay = 0;
                for (int i = 0; i < app.appData.sign1Data.list.Count; i++)
                {
                    app.appData.sign1Data.list[i].state = false;
                    app.appData.sign1Data.list[i].state2 = false;
                    app.appData.sign1Data.list[i].commit();
                }
            }

            List<SignConfig> configs = FindSignGroup(app.appData.sign1Data.group);
            int count = configs.Count;
            for (int i = 0; i < count; i++)
            {
                // Saved entries are matched to configs by index, so the saved list needs at least
                // as many entries as the group has configs.
                Sign1Info info = app.appData.sign1Data.list[i];
                info.day = i + 1;
                info.config = configs[i];
            }
        }
        else
        {
            // With no saved data, one fresh day is appended per group 1 config, numbered from 1.
            app.appData.sign1Data.group = 1;
            app.appData.sign1Data.signDay = 0;
            List<SignConfig> configs = FindSignGroup(app.appData.sign1Data.group);
            int count = configs.Count;
            for (int i = 0; i < count; i++)
            {
                Sign1Info info = new Sign1Info();
                info.config = configs[i];
                info.day = i + 1;
                info.state = false;
                info.state2 = false;
                info.commit();
                app.appData.sign1Data.list.Add(info);
            }
        }

        Log("加载签到数据");

        app.cpsSystem.EventRequest("2007", "1");

        p.Resolve(null);
        return p;
    }

    private List<SignConfig> FindSignGroup(int group)
    {
        // The result follows the enumeration order of signConfig.Values, and that order decides
        // which config becomes day 1.
        List<SignConfig> configs = app.configData.signConfig.Values.ToList();
        List<SignConfig> list = new List<SignConfig>();
        int count = configs.Count;
        for (int i = 0; i < count; i++)
        {
            if (configs[i].Group == group)
            {
                list.Add(configs[i]);
            }
        }
        return list;
    }
}
