using RSG;

/// <summary>
/// A command of the game: Send does its work and resolves with its result. GetMain names the
/// command's route, GetSub the part under it; Receive takes an answer pushed to it.
/// </summary>
public abstract class MsgCmd
{
    protected GameApp app;

    public MsgCmd(GameApp _app)
    {
        app = _app;
    }

    public abstract string GetMain();

    public virtual string GetSub()
    {
        return "";
    }

    public abstract void Receive(params object[] args);

    public abstract IPromise<object> Send(params object[] args);
}
