using RSG;

public class ChangLanguageCmd : MsgCmd
{
    public const string LANGUAGE_KEY = "language";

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
    /// args[0] must be a LanguageType, which is saved; the promise is already resolved when it is
    /// returned.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        var promise = new Promise<object>();
        AppData.languageData.LanguageType = (LanguageType) args[0];
        AppData.languageData.commit();
        app.localStorageSystem.SetInt(LANGUAGE_KEY, (int)args[0]);
        promise.Resolve(null);
        return promise;
    }
}
