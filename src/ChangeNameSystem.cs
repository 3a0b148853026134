/*
 * Instantiates the change-name prefab on the UI layer and attaches its mediator; starting the
 * system calls ShowScreenInsertion on the ad system first.
 */
using RSG;
using UnityEngine;

public class ChangeNameSystem : BaseSystem {

    public override IPromise DoInit() {
        GameObject obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("ChangeName/Prefabs/ChangeName"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<ChangeNameMediator>());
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
