using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes when the shop's free rewards were last taken to local storage as JSON.
/// </summary>
public class SaveShopFreeCmd : MsgCmd
{
    public SaveShopFreeCmd(GameApp _app) : base(_app) { }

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
        app.localStorageSystem.SetString("shop_free", JsonConvert.SerializeObject(app.appData.shopFreeData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
