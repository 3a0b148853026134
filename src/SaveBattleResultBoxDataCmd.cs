/*
 * Saves app.appData.battleResultBoxData as indented JSON under the key "battle_result_box". The
 * promise is resolved before it is returned; GetMain returns an empty string and Receive does
 * nothing.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the battle result box to local storage as JSON.
/// </summary>
public class SaveBattleResultBoxDataCmd : MsgCmd
{
    public SaveBattleResultBoxDataCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        // Already resolved when returned, so anything chained on it runs straight away.
        Promise<object> p = new Promise<object>();
        app.localStorageSystem.SetString("battle_result_box", JsonConvert.SerializeObject(app.appData.battleResultBoxData, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
