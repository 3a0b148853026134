/*
 * Saves app.appData.userInfo as indented JSON under the key "user_info". Send returns an already
 * resolved promise; GetMain returns an empty string and Receive does nothing.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the player's profile to local storage as JSON.
/// </summary>
public class SaveUserInfoCmd : MsgCmd
{
    public SaveUserInfoCmd(GameApp _app) : base(_app) { }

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
        // The whole profile object is serialized each time, replacing the stored copy.
        app.localStorageSystem.SetString("user_info", JsonConvert.SerializeObject(app.appData.userInfo, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
