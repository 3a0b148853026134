/*
 * Instantiates the offline earnings prefab, places it on the UI layer and hands control to its
 * OfflineMediator; LobbyStage queues this system when offline coins are pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        GameObject obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("OfflineEarnings/Prefabs/OfflineEarings"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<OfflineMediator>());
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
