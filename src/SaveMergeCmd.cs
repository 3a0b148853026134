/*
 * Saves app.appData.mergeData as indented JSON under the key "merge_data". Send returns an already
 * resolved promise; GetMain returns an empty string and Receive does nothing.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the merge board to local storage as JSON.
/// </summary>
public class SaveMergeCmd : MsgCmd
{
    public SaveMergeCmd(GameApp _app) : base(_app) { }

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
        // The whole merge board is serialized each time, replacing the stored copy.
        app.localStorageSystem.SetString("merge_data", JsonConvert.SerializeObject(app.appData.mergeData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
