/*
 * Instantiates the diamond-purchase prefab on the UI layer and attaches its mediator; starting the
 * system calls ShowScreenInsertion on the ad system first.
 */
using RSG;
using UnityEngine;

public class BuyDiamondSystem : BaseSystem {
    public override IPromise DoInit() {
        GameObject obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("BuyDiamond/Prefabs/BuyDiamond"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<BuyDiamondMediator>());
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
