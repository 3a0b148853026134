/*
 * Loads the battle-prepare prefab, instantiates a copy, places it on the UI layer and attaches its
 * BattlePrepareMediator to this system. The mediator destroys that copy when it stops.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattlePrepareSystem : BaseSystem {

    public override IPromise DoInit() {
        var obj = app.assetSystem.LoadGameObject("BattlePrepare/Prefabs/BattlePrepare");
        obj = GameObject.Instantiate(obj);
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<BattlePrepareMediator>());
        return base.DoInit();
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        return base.DoStop();
    }
}
