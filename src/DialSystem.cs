/*
 * Creates the wheel UI from its prefab, adds it to the UI layer and registers its DialMediator; on
 * start it calls ShowScreenInsertion(false) before the base start.
 */
using UnityEngine;
using RSG;

public class DialSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject gameObject = Object.Instantiate(app.assetSystem.LoadGameObject("Dial/Prefabs/DialUI"));
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<DialMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
