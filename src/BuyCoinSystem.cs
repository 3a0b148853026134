/*
 * Instantiates the coin-purchase prefab on the UI layer and attaches its mediator; starting the
 * system calls ShowScreenInsertion on the ad system first.
 */
using RSG;
using UnityEngine;

public class BuyCoinSystem : BaseSystem {

    public override IPromise DoInit() {
        GameObject obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("BuyCoin/Prefabs/BuyCoin"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<BuyCoinMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart() {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override IPromise DoStop() {
        return base.DoStop();
    }
}
