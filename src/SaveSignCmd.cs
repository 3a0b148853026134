/*
 * Writes app.appData.signInfo as indented JSON under "sign_info", the key GetSignCmd reads back.
 * It then logs and resolves with null; nothing is sent elsewhere.
 */
using Newtonsoft.Json;
using RSG;
using static AppLog;
public class SaveSignCmd : MsgCmd
{
    public SaveSignCmd(GameApp _app) : base(_app) { }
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
        app.localStorageSystem.SetString("sign_info", JsonConvert.SerializeObject(app.appData.signInfo, Formatting.Indented));

        Log("保存签到数据");

        p.Resolve(null);
        return p;
    }
}
