/*
 * Opens the revive popups when BattleData asks: SHOW_REVIVE and SHOW_BOSS_REVIVE handlers are
 * registered in DoInit and removed in DoStop. Each handler clones a prefab, puts it on the UI
 * layer and hands its mediator to AddMediator.
 */
using UnityEngine;

public class ReviveSystem : BaseSystem {

    private BattleData battleData;

    public override RSG.IPromise DoInit() {
        battleData = ((BattleData) stageData);
        battleData.regist(BattleData.SHOW_REVIVE, showRevive);
        battleData.regist(BattleData.SHOW_BOSS_REVIVE, showBossRevive);

        return base.DoInit();
    }

    private void showRevive(object[] obj) {
        var view = app.assetSystem.LoadGameObject("Battle/UI/Revive/Revive");
        // Instantiate makes a fresh copy each time, so every request gets its own popup object.
        view = GameObject.Instantiate(view);

        ReviveMediator reviveMediator = view.GetComponent<ReviveMediator>();

        // Passes the event arguments through unchanged; obj[0] is read as the killer's name.
        reviveMediator.SetKillTip(obj);

        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(reviveMediator);
    }

    private void showBossRevive(object[] obj) {
        var view = app.assetSystem.LoadGameObject("Battle/UI/Revive/BossRevive");
        view = GameObject.Instantiate(view);

        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        // The boss popup takes no event arguments.
        AddMediator(view.GetComponent<BossReviveMediator>());
    }

    public override RSG.IPromise DoStart() {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop() {

        battleData.unregist(BattleData.SHOW_REVIVE, showRevive);
        battleData.unregist(BattleData.SHOW_BOSS_REVIVE, showBossRevive);

        return base.DoStop();
    }
}
