/*
 * Saves only the items collection of app.appData.itemData, not the whole itemData, as indented
 * JSON under "item_info". Send returns an already resolved promise.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Writes the bag to local storage as JSON.
/// </summary>
public class SaveItemInfoCmd : MsgCmd
{
    public SaveItemInfoCmd(GameApp _app) : base(_app) { }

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
        // Anything else held in itemData besides items is not written by this command.
        app.localStorageSystem.SetString("item_info", JsonConvert.SerializeObject(app.appData.itemData.items, Formatting.Indented));
        p.Resolve(null);
        return p;
    }
}
