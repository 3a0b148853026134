/*
 * Runs the normal revive popup: a ten-second countdown naming the killer, an ad revive button, and
 * a continue button that appears partway through. DoInit shows the popup and registers listeners
 * that DoStop removes, and Update ticks the countdown. Time running out or pressing continue calls
 * GameOver, which moves the battle to Settlement; a finished ad or a lucky roll calls Revive
 * instead, and both remove this mediator. Many steps send cps events chosen by isFirstBattle and
 * ReviveTimes.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class ReviveMediator : BaseMediator {

    /// <summary>
    /// Starting countdown in seconds, copied into timer by Show.
    /// </summary>
    private float time = 10;
    private float showContinueTime = 5;
    
    [SerializeField]
    private Text killTip;
    [SerializeField]
    private Text countDown;

    [SerializeField]
    private Button reviveBtn;
    [SerializeField]
    private Button continueBtn;

    public GameObject ImgAd;

    private float timer;
    /// <summary>
    /// Set by SetKillTip; an empty value blanks the kill tip.
    /// </summary>
    private string killName = "";

    private BattleData battleData;
    
    public override IPromise DoInit() {
        battleData = ((BattleData)stageData);

        app.touchSystem.Regist(reviveBtn, ClickRevive);
        app.touchSystem.Regist(continueBtn, ClickContinue);

        battleData.regist(BattleData.STATE_CHANGE, OnStateChange);

        Show();
        app.appData.iapData.regist(IapData.STATUS_CHANGE, OnIAPStatusChang);
        OnIAPStatusChang(null);
        return base.DoInit();
    }

    private void OnIAPStatusChang(object[] obj){
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        battleData.unregist(BattleData.STATE_CHANGE, OnStateChange);

        app.appData.iapData.unregist(IapData.STATUS_CHANGE, OnIAPStatusChang);
        Destroy(gameObject);
        return base.DoStop();
    }

    //显示
    private void Show()
    {
        //1.6.6:进入复活按钮界面
        if (battleData.isFirstBattle == 1 && battleData.ReviveTimes == 1){
            // Sent only when isFirstBattle is 1 and ReviveTimes is 1; the next check sends a
            // different event when isFirstBattle is 0.
            app.cpsSystem.EventRequest("109","1");
        }
        
        if (battleData.isFirstBattle == 0){
            app.cpsSystem.EventRequest("9","1");
        }

        timer = time;
        updateCountDown();
        refreshKillName();

        // Hidden here; Update shows it once the countdown's whole seconds reach 5.
        continueBtn.gameObject.SetActive(false);

        app.adSystem.ShowBanner();
    }

    public void SetKillTip(object[] obj){
        // Expects obj to have at least one element; a non-null first element must be a string, and
        // null clears the name. ReviveSystem calls this before handing the mediator to
        // AddMediator.
        if (obj[0]!=null){
            killName = (string) obj[0];
            return;
        }

        killName = "";
    }

    private void refreshKillName() {
        // An empty name blanks the text instead of formatting the Revive_enemyKillyou string.
        killTip.text = string.IsNullOrEmpty(killName) ? "" : string.Format(AppData.GetLangStr("Revive_enemyKillyou"), killName);
    }

    private void OnStateChange(object[] obj) {
        if (battleData.state >= GameState.Settlement) {
            system.RemoveBean(this);
        }
    }

    //游戏结束
    private void GameOver()
    {
        // Both the settlement flag and the new state are set before commit runs.
        battleData.ShowSettlement = true;

        battleData.state = GameState.Settlement;
        battleData.commit();

        system.RemoveBean(this);

        if (battleData.isFirstBattle == 0){
            app.cpsSystem.EventRequest("11","1");
        }
    }

    private void Update() {
        if (timer > 0) {
            timer -= Time.deltaTime;
            updateCountDown();
            // Truncation makes this true while timer is between 5 and 6, about four seconds in;
            // the activeSelf check keeps it to one activation.
            if ((int) (timer) == 5 && !continueBtn.gameObject.activeSelf) {
                continueBtn.gameObject.SetActive(true);
            }
            // Expiry ends the battle here, unlike the boss popup, where it revives.
            if (timer <= 0) {
                if (battleData.isFirstBattle == 1){
                    app.cpsSystem.EventRequest("113","1");
                }
                GameOver();
            }
        }
    }

    private void updateCountDown() {
        // Truncates, so the label shows 9 right after the start and 0 during the last second.
        var seconds = (int) (timer);
        if (!seconds.ToString().Equals(countDown.text)) {
            countDown.text = seconds.ToString();
        }
    }

    private void ClickContinue()
    {
        //1.6.6:点击关闭按钮
        if (battleData.isFirstBattle == 1){
            app.cpsSystem.EventRequest("112","1");
        }

        GameOver();
    }

    private void ClickRevive() {
        
        GameConfig config = app.configData.gameConfig[87];
        // The click is refused only when the saved counter has reached gameConfig[87] and IsAdWipe
        // is true.
        if (app.appData.userInfo.VedioReviveMax >= config.Value && app.adSystem.IsAdWipe()){
            app.tipsSystem.Show(AppData.GetLangStr("ad_countTip"));
            return;
        }

        //1.6.6:点击广告复活按钮
        if (battleData.isFirstBattle == 1){
            app.cpsSystem.EventRequest("110","1");
        }

        if (battleData.isFirstBattle == 0){
            app.cpsSystem.EventRequest("10","1");
        }

        //1.6.6:抽到不播广告直接复活
        var rand = Utils.CountRoundRandom(0,100);
        // A roll at or below gameConfig[54] skips the video; the counter, save, events and revive
        // still require the Fight state.
        if (rand <= app.configData.gameConfig[54].Value){
            app.tipsSystem.Show(AppData.languageData.GetString("ad_dispenseTip"));

            //复活
            if (battleData.state == GameState.Fight){
                app.appData.userInfo.VedioReviveMax++;
                new SaveUserInfoCmd(app).Send();

                if (battleData.isFirstBattle == 1){
                    app.cpsSystem.EventRequest("3009","1");
                }

                if (battleData.isFirstBattle == 1 && battleData.ReviveTimes < 6){
                    // ReviveTimes 1 sends "200" and 5 sends "204"; 6 and above send nothing.
                    app.cpsSystem.EventRequest((200 + battleData.ReviveTimes - 1).ToString(),"1");
                }
                

                Revive();
            }
            return;
        }
        
        app.adSystem.PlayRewardedVideoAd(0, (isOver, type) => {
            if (isOver){

                //1.6.6:广告播完
                app.cpsSystem.EventRequest("3008","1");

                if (battleData.state == GameState.Fight){
                    app.appData.userInfo.VedioReviveMax++;
                    new SaveUserInfoCmd(app).Send();

                    //1.6.6:广告播完复活
                    if (battleData.isFirstBattle == 1){
                        app.cpsSystem.EventRequest("111","1");
                    }

                    if (battleData.isFirstBattle == 1 && battleData.ReviveTimes < 6){
                        app.cpsSystem.EventRequest((200 + battleData.ReviveTimes - 1).ToString(),"1");
                    }
                           
                    Revive();
                }
            }
        });
    }

    private void Revive() {
        // Zeroing timer keeps Update from calling GameOver after a revive.
        timer = 0;
        battleData.playerInfo.revive(battleData);

        system.RemoveBean(this);
    }
    private void ClickNoAd(){
        stage.AddSystem(new IAPSystem());
    }    

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        // Re-formats the kill tip with the template of the new language.
        refreshKillName();
    }
}
