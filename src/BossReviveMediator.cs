/*
 * Runs the boss revive popup: a countdown whose length grows with the player's death count, a
 * diamond price that falls as the countdown runs, and ad and diamond buttons. DoInit reads
 * BattleData and config and registers listeners that DoStop removes, and Update ticks both timer
 * and price each frame. Every revive goes through Revive, including the one when the countdown
 * runs out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BossReviveMediator : BaseMediator{
    [SerializeField]
    private Text countDown;

    [SerializeField]
    private Text DamageCount;

    [SerializeField]
    private Button adReviveBtn;
    [SerializeField]
    private Button diamondReviveBtn;

    public GameObject ImgAd;

    private float timer;
    private int needDiamond;

    private BattleData battleData;

    private float diamondRate;

    public override RSG.IPromise DoInit() {
        battleData = ((BattleData) stageData);

        app.touchSystem.Regist(adReviveBtn, ClickAdRevive);
        app.touchSystem.Regist(diamondReviveBtn,ClickDiamondRevive);

        battleData.regist(BattleData.STATE_CHANGE, OnStateChange);
        diamondRate = app.configData.gameConfig[69].Value;
             
        // Start length is DeadCount times gameConfig[73], capped at gameConfig[74]; with DeadCount
        // 0 it starts at 0, so Update never counts down.
        timer = GetTimeCount(battleData.playerInfo.GetComponent<CurrentAttributeComponent>().DeadCount);
        needDiamond = 0;

        // needDiamond was just set to 0, so the label is written only if the computed cost differs
        // from 0.
        UpdateDiamond();

        app.appData.iapData.regist(IapData.STATUS_CHANGE, OnIAPStatusChang);
        OnIAPStatusChang(null);
        return base.DoInit();
    }

    private void OnIAPStatusChang(object[] obj){
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
    }

    private void ClickNoAd(){
        stage.AddSystem(new IAPSystem());
    }

    public override RSG.IPromise DoStart() {
        updateCountDown();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop() {

        app.appData.iapData.unregist(IapData.STATUS_CHANGE, OnIAPStatusChang);
        battleData.unregist(BattleData.STATE_CHANGE, OnStateChange);

        Destroy(gameObject);
        return base.DoStop();
    }

    private void UpdateDiamond() {
        // One diamondRate per three seconds left, rounded up: timer 10 with rate 2 gives
        // ceil(6.67) = 7, and at 9 seconds it drops to 6.
        var cost = Mathf.CeilToInt((timer / 3f) * diamondRate);
        if (needDiamond != cost) {
            needDiamond = cost;
            DamageCount.text = string.Format("x{0}",needDiamond);
        }
    }

    private int GetTimeCount(int deadCount){
        int maxDealTime = app.configData.gameConfig[74].Value;
        int plusDealTime = app.configData.gameConfig[73].Value;
        
        return Mathf.Min(deadCount * plusDealTime,maxDealTime);
    }

    private void OnStateChange(object[] obj) {
        // Relies on GameState order: Settlement and every later state close the popup.
        if (battleData.state >= GameState.Settlement) {
            system.RemoveBean(this);
        }
    }

    private void Update() {
        if (timer > 0) {
            timer -= Time.deltaTime;
            
            updateCountDown();
            UpdateDiamond();

            // Running out the clock revives the player here rather than ending the battle.
            if (timer <= 0) {
                Revive();
            }
        }
    }

    private void updateCountDown() {
        // Rounds up, so 2.3 seconds left shows 3.
        var time = Mathf.CeilToInt(timer);
        if (!time.ToString().Equals(countDown.text)) {
            countDown.text = time.ToString();
        }
    }

    private void ClickAdRevive() {

        GameConfig config = app.configData.gameConfig[88];
        // The click is refused only when the saved counter has reached gameConfig[88] and IsAdWipe
        // is true; either alone lets it through.
        if (app.appData.userInfo.VedioBossReviveMax >= config.Value && app.adSystem.IsAdWipe()){
            app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
            return;
        }

        //1.6.6:抽到不播广告直接复活
        var rand = Utils.CountRoundRandom(0,100);
        // A roll at or below gameConfig[54] skips the video; the counter bump, save and revive
        // still happen only in the Fight state.
        if (rand <= app.configData.gameConfig[54].Value){
            app.tipsSystem.Show(AppData.languageData.GetString("ad_dispenseTip"));

            //复活
            if (battleData.state == GameState.Fight){
                app.appData.userInfo.VedioBossReviveMax++;
                new SaveUserInfoCmd(app).Send();

                app.cpsSystem.EventRequest("51017","1");

                Revive();
            }

            return;
        }

        // Only a finished video (isOver) while in the Fight state revives and bumps the counter.
        app.adSystem.PlayRewardedVideoAd(0, (isOver, type) => {
            if (isOver){
                if (battleData.state == GameState.Fight){
                    app.tipsSystem.Show(AppData.languageData.GetString("ad_dispenseTip"));

                    app.appData.userInfo.VedioBossReviveMax++;
                    new SaveUserInfoCmd(app).Send();

                    app.cpsSystem.EventRequest("51004","1");
                    
                    Revive();
                }
            }
        });
    }

    private void ClickDiamondRevive()
    {
        // Uses the current needDiamond, which Update keeps lowering, so a later click costs less.
        if (app.appData.userInfo.diamonds < needDiamond)
        {
            app.tipsSystem.Show(AppData.languageData.GetString("revive_diaTip"));
            return;
        }

        app.cpsSystem.EventRequest("51003","1");

        app.appData.userInfo.diamonds -= needDiamond;
        app.appData.userInfo.commit();
        new SaveUserInfoCmd(app).Send();

        Revive();
    }
    

    private void Revive(){
        // Zeroing timer stops Update, so a clicked revive is not followed by a second one from the
        // countdown.
        timer = 0;
        battleData.playerInfo.revive(battleData);

        app.cpsSystem.EventRequest("51002","1");

        system.RemoveBean(this);
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
    }
}
