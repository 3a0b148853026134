/*
 * Opens the sign-in panel. The Sign prefab is instantiated and placed on the UI layer, and its
 * SignMediator is registered. DoStart calls ShowScreenInsertion before the base start. Teardown of
 * the view is left to SignMediator's own DoStop.
 */
using UnityEngine;
using RSG;
using UnityEngine.U2D;
using System;
using static AppLog;

public class SignSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var go = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject("Sign/Prefabs/Sign"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<SignMediator>());
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
