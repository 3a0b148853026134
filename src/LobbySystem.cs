/*
 * Attaches the LobbyMediator found on the Canvas of the loaded Lobby scene and shows the banner
 * ad; LobbyStage adds this system only after that scene has loaded.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class LobbySystem : BaseSystem
{
    public override IPromise DoInit()
    {
        LobbyMediator med = GameObject.Find("Canvas").GetComponent<LobbyMediator>();
        AddMediator(med);
        app.adSystem.ShowBanner();
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
