using RSG;

public class ChangLanguageCmd : MsgCmd
{
    public ChangLanguageCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return UserCommandType.updateprogress.ToString();
    }

    public override void Receive(params object[] args)
    {
    }

    /// <summary>
    /// args[0] must be a LanguageType; the promise is already resolved when it is returned.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        AppData.languageData.LanguageType = (LanguageType) args[0];
        AppData.languageData.commit();
        promise.Resolve(null);
        return promise;
    }
}
