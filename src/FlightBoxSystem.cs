/*
 * Sets up the flight box. The data is added before the mediator so that the mediators can read it
 * as their systemData, then the prefab is placed on the UI layer. DoStart also calls the ad
 * system's screen insertion with false.
 */
using cfg.config;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        AddSystemData(new FlightBoxData());
        var prefab = GameObject.Instantiate(app.assetSystem.LoadGameObject("FlightBox/Prefabs/FlightBox"));
        app.layerSystem.addToUILayer(prefab.GetComponent<RectTransform>());
        AddMediator(prefab.GetComponent<FlightBoxMediator>());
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
