using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the heroes, with the unique ids of their equipment, to local storage as JSON.
/// </summary>
public class SaveRoleInfoCmd : MsgCmd
{
    public SaveRoleInfoCmd(GameApp _app) : base(_app) { }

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
        app.localStorageSystem.SetString("role_info", JsonConvert.SerializeObject(app.appData.roles, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
