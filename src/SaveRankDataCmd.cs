/*
 * Saves app.appData.rankData as indented JSON under the key "rank". Send returns an already
 * resolved promise; GetMain returns an empty string and Receive does nothing.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the rank lists to local storage as JSON.
/// </summary>
public class SaveRankDataCmd : MsgCmd
{
    public SaveRankDataCmd(GameApp _app) : base(_app) { }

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
        // RankInfo.config carries JsonIgnore, so the rival configs are not written and must be
        // linked again after loading.
        app.localStorageSystem.SetString("rank", JsonConvert.SerializeObject(app.appData.rankData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
