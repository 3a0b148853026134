/*
 * Loads the main sign-in record from "sign_info". When no record is stored, it creates one at
 * group 1, day 0. If an older "signData" record exists, its signDay is carried over. The new
 * record is saved through SaveSignCmd, so later loads take the first branch. It then logs, reports
 * event "2007" and resolves with null.
 */
using Newtonsoft.Json;
using RSG;
using static AppLog;
public class GetSignCmd : MsgCmd
{
    public GetSignCmd(GameApp _app) : base(_app) { }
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
        string signJson = app.localStorageSystem.GetString("sign_info");
        if (!string.IsNullOrEmpty(signJson))
        {
            app.appData.signInfo = JsonConvert.DeserializeObject<SignInfo>(signJson);
        }
        else
        {
            app.appData.signInfo = new SignInfo();
            app.appData.signInfo.group = 1;
            app.appData.signInfo.day = 0;
            string oldSignJson = app.localStorageSystem.GetString("signData");
            if (!string.IsNullOrEmpty(oldSignJson))
            {
                app.appData.sign1Data = JsonConvert.DeserializeObject<Sign1Data>(oldSignJson);
                app.appData.signInfo.day = app.appData.sign1Data.signDay;
            }
            new SaveSignCmd(app).Send();
        }

        Log("加载签到数据");

        app.cpsSystem.EventRequest("2007", "1");


        p.Resolve(null);
        return p;
    }
}
