/*
 * A stage that adds a BattleLoadingSystem during init. On start it sends one cps event, plus
 * another when the guide flag is set, before the base start runs.
 */
using RSG;
using UnityEngine;

public class BattleLoadingStage : BaseStage {
    public override IPromise DoInit() {
        var subData = stageData;
        AddSystem(new BattleLoadingSystem());
        return base.DoInit();
    }

    public override IPromise DoStart() {
        if (app.appData.guideData.isGuide){
            app.cpsSystem.EventRequest("1009", "1");
        }

        app.cpsSystem.EventRequest("50001","1");
        return base.DoStart();
    }

    public override IPromise DoStop() {
        return base.DoStop();
    }
}
