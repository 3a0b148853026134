/*
 * Marks one day of the first sign-in track as claimed and saves the track. When args[1] is true it
 * sets the day's second flag (state2), otherwise its first flag (state). Group 1 days also report
 * an event whose id is offset by signDay; for example, signDay 2 gives "11102" or "11109". The
 * whole Sign1Data is then written as indented JSON under "signData", and the promise resolves with
 * null at once.
 */
using Newtonsoft.Json;
using RSG;
using System;
using static AppLog;

public class DoSign1Cmd : MsgCmd
{
    public DoSign1Cmd(GameApp _app) : base(_app) { }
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
        Sign1Info signInfo = args[0] as Sign1Info;
        if ((bool)args[1])
        {
            signInfo.state2 = true;
            if (signInfo.config.Group == 1)
            {
                app.cpsSystem.EventRequest((11107 + app.appData.sign1Data.signDay).ToString(), "1");
            }
        }
        else
        {
            signInfo.state = true;
            if (signInfo.config.Group == 1)
            {
                app.cpsSystem.EventRequest((11100 + app.appData.sign1Data.signDay).ToString(), "1");
            }
        }
        signInfo.commit();
        // The old lastSignTime is compared before it is overwritten, so a second claim on the same
        // calendar day leaves signDay unchanged.
        if (!Utils.SameDay(DateTime.Now, new DateTime(app.appData.sign1Data.lastSignTime)))
        {
            app.appData.sign1Data.signDay++;
        }
        app.appData.sign1Data.lastSignTime = DateTime.Now.Ticks;
        app.appData.sign1Data.StateChange();
        app.appData.sign1Data.commit();

        app.localStorageSystem.SetString("signData", JsonConvert.SerializeObject(app.appData.sign1Data, Formatting.Indented));

        Log("签到");

        p.Resolve(null);
        return p;
    }
}
