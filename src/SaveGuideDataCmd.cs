/*
 * Saves app.appData.guideData as indented JSON under the key "guide_data". Send returns an already
 * resolved promise; GetMain returns an empty string and Receive does nothing.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the guide's progress to local storage as JSON.
/// </summary>
public class SaveGuideDataCmd : MsgCmd
{
    public SaveGuideDataCmd(GameApp _app) : base(_app) { }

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
        // Writing the whole guideData replaces whatever was stored under this key before.
        app.localStorageSystem.SetString("guide_data", JsonConvert.SerializeObject(app.appData.guideData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
