/*
 * Loads the download-game prefab, adds it to the UI layer and registers its DownloadGameMediator
 * in DoInit; start and stop only defer to the base system.
 */
using UnityEngine;
using RSG;

public class DownloadGameSystem : BaseSystem
{

    public override IPromise DoInit()
    {
        GameObject gameObject = GameObject.Instantiate(app.assetSystem.LoadGameObject("DownloadGame/Prefabs/DownloadGameView"));
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<DownloadGameMediator>());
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
