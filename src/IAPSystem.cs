/*
 * Creates the shop view from its prefab, adds it to the UI layer and registers its IAPMediator
 * before the base init runs.
 */
using RSG;
using UnityEngine;
public class IAPSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var obj = Object.Instantiate(app.assetSystem.LoadGameObject("IAP/Prefabs/IAPView"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<IAPMediator>());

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
