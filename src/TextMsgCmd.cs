using RSG;
using UnityEngine.Networking;

/// <summary>
/// GETs a text; the promise resolves with it, and stays pending when the request fails.
/// </summary>
public class TextMsgCmd : MsgCmd
{
    public TextMsgCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        return Send((string)args[0]).Then(text => (object)text);
    }

    public IPromise<string> Send(string url)
    {
        var p = new Promise<string>();
        HttpSystem.Get(app, UnityWebRequest.Get(url), request => p.Resolve(request.downloadHandler.text));
        return p;
    }
}
