/*
 * Loads the Lobby scene asynchronously, then adds the lobby's systems and queues popups, resolving
 * the init promise only after that callback runs. Queued popups are added with AddStackSystem and
 * shown in DoStart through ShowStackSystem. While running, the stage is registered with the update
 * system so that frameUpdate can show an interstitial ad after a stretch with no touch on mobile.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using RSG;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static HttpSystem;

public class LobbyStage : BaseStage, UpdateAble
{
    private LobbyStageData lobbyStageData;
    public override IPromise DoInit()
    {
        lobbyStageData = stageData as LobbyStageData;
        Promise promise = new Promise();
        app.StartCoroutine(LoadScene("Lobby", (v) => {}, () =>
        {
            if (app.appData.guideData.haveGuide()) {
                AddSystem(new GuideSystem());
            }
            AddSystem(new LobbySystem());
            AddSystem(new WeapCompoundSystem());
            AddSystem(new UIRoleSystem());
            AddSystem(new UIWeaponSystem());
            AddSystem(new FlightBoxSystem());
            // Popups are queued only outside the guide. The IAP popup shows at most once per
            // calendar day, tracked by a stored date. Pending offline coins replace the
            // newbie-equip, support-box and boss-ticket popups for this visit.
            if (!app.appData.guideData.isGuide)
            {
                if (Config.isIAP && app.appData.userInfo.loginCount > 1 && !app.adSystem.IsAdWipe() && !Utils.SameDay(DateTime.Now, app.localStorageSystem.GetDate("Last_Auto_Show_IAP_Time")))
                {
                    app.localStorageSystem.SetDate("Last_Auto_Show_IAP_Time", DateTime.Now);
                    AddStackSystem(new IAPSystem());
                }
                if (app.appData.userInfo.offLineCoin > 0)
                {
                    AddStackSystem(new OfflineSystem());
                }
                else
                {
                    if (app.appData.userInfo.IsShowNewbieEquip())
                    {
                        int rate = app.configData.gameConfig[53].Value;
                        // The newbie-equip popup appears when a roll from 0 to 100 is at or below
                        // the rate read from game config.
                        if (Utils.CountRoundRandom(0, 100) <= rate) {
                            AddStackSystem(new NewbieEquipSystem());
                        }
                    }
                    if (lobbyStageData.isBattleFailed) {
                        AddStackSystem(new SupportBoxSystem());
                    }
                    if (!Utils.SameDay(DateTime.Now, app.localStorageSystem.GetDate("boss_ticket")))
                    {
                        AddStackSystem(new BossTicketSystem());
                    }
                }
            }

            if (Config.openGm)
            {
                AddSystem(new GMSystem());
            }
            base.DoInit();
            promise.Resolve();
        }));

        return promise;
    }
    public override IPromise DoStart()
    {
        ShowStackSystem();
        app.transitionSystem.Hide();
        app.audioSystem.PlayMusic("BGM", true);
        app.updateSystem.regist(this);
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        return base.DoStop();
    }

    private float lastTime = 0;
    private bool adCheck = false;
    public void frameUpdate(float delta)
    {
        // A touch resets the idle clock and arms the check. The ad fires once when idle time
        // passes show_ad_interval, e.g. a last touch at 100 s with a 30 s interval fires just
        // after 130 s, then waits for the next touch. Off mobile, adCheck is never set.
        float time = UnityEngine.Time.time;
        if (Application.isMobilePlatform && UnityEngine.Input.touchCount > 0) {
            lastTime = time;
            adCheck = true;
        }
        float checkTime = time - lastTime;
        if (adCheck && checkTime > app.adSystem.show_ad_interval) {
            adCheck = false;
            app.adSystem.ShowScreenInsertion(false);
        }
    }
    public void secondUpdate()
    {
    }
}

public class LobbyStageData : IData {
    public bool isBattleFailed;
}
