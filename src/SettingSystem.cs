/*
 * Puts the settings panel on the UI layer and shows an interstitial ad when it starts. showService
 * later adds the customer service panel as a second mediator of this same system, and that panel's
 * close button removes only its own mediator.
 */
using RSG;
using UnityEngine;

public class SettingSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        GameObject view = GameObject.Instantiate(app.assetSystem.LoadGameObject("Platform/Setting"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());

        AddMediator(view.GetComponent<SettingMediator>());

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


    internal void showService()
    {
        GameObject view = GameObject.Instantiate(app.assetSystem.LoadGameObject("Platform/Service"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<ServiceMediator>());
    }
}
