/*
 * Builds the promotional panel: DoInit instantiates its prefab, places it on the UI layer and
 * hands the mediator to this system, which then drives its lifecycle; the mediator destroys the
 * view itself.
 */
using UnityEngine;

public class ExtraGameSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        var prefab = GameObject.Instantiate(app.assetSystem.LoadGameObject("ExtraGame/Prefabs/ExtraGameView"));
        app.layerSystem.addToUILayer(prefab.GetComponent<RectTransform>());
        AddMediator(prefab.GetComponent<ExtraGameMediator>());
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
