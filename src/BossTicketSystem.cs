/*
 * Builds the boss-ticket view from its prefab on the UI layer and attaches its mediator. Starting
 * the system also calls ShowScreenInsertion on the ad system before the base start runs.
 */
using RSG;
using UnityEngine;

public class BossTicketSystem : BaseSystem {

    public override IPromise DoInit() {
        GameObject obj = GameObject.Instantiate(app.assetSystem.LoadGameObject("BossTicket/Prefabs/BossTicketView"));
        app.layerSystem.addToUILayer(obj.GetComponent<RectTransform>());
        AddMediator(obj.GetComponent<BossTicketMediator>());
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
