/*
 * Instantiates the dan-reward prefab on the UI layer and attaches its DanRewardMediator; starting
 * the system calls ShowScreenInsertion on the ad system first.
 */
using RSG;
using UnityEngine;

public class DanRewardSystem : BaseSystem {

    public override IPromise DoInit() {
        GameObject obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("DanReward/Prefabs/DanRewardUI"));

        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<DanRewardMediator>());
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
