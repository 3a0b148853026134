using RSG;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// GETs an image; the promise resolves with a sprite of it, and stays pending when the request
/// fails.
/// </summary>
public class ImageMsgCmd : MsgCmd
{
    public ImageMsgCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        return Send((string)args[0]).Then(sprite => (object)sprite);
    }

    public IPromise<Sprite> Send(string url)
    {
        var p = new Promise<Sprite>();
        HttpSystem.Get(app, UnityWebRequestTexture.GetTexture(url), request =>
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            p.Resolve(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)));
        });
        return p;
    }
}
