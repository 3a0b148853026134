/*
 * Uses up one free wheel spin if any remain, commits user info and stores the remaining free count
 * in local storage; the promise resolves at once.
 */
using DG.Tweening;
using Newtonsoft.Json;
using RSG;

public class SaveDialRewardCmd : MsgCmd
{
    public SaveDialRewardCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        if (app.appData.userInfo.dialFree > 0)
        {
            app.appData.userInfo.dialFree--;
        }
        
        app.appData.userInfo.commit();
        // Only the integer count is serialized, so the stored JSON is a bare number such as 2.
        app.localStorageSystem.SetString("dial_record", JsonConvert.SerializeObject(app.appData.userInfo.dialFree, Formatting.Indented));

        promise.Resolve(null);
        return promise;
    }
}
