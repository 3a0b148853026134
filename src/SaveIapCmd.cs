using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the purchases and ad counts to local storage as JSON.
/// </summary>
public class SaveIapCmd : MsgCmd
{
    public SaveIapCmd(GameApp _app) : base(_app) { }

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
        app.localStorageSystem.SetString("iap_data", JsonConvert.SerializeObject(app.appData.iapData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
