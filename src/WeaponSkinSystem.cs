/*
 * Loads the weapon skin prefab, places it on the UI layer and adds its mediator during init. Each
 * start also asks the ad system for a screen insertion.
 */
using RSG;
using UnityEngine;

public class WeaponSkinSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var prefab = Instantiate<GameObject>(app.assetSystem.LoadGameObject("WeaponSkin/Prefabs/WeaponSkin"));
        app.layerSystem.addToUILayer(prefab.GetComponent<RectTransform>());
        AddMediator(prefab.GetComponent<WeaponSkinMediator>());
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
