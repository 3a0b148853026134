/*
 * Drives one battle mode card. It shows the card's career name, description and icon, and plays an
 * entry animation delayed by the card's index. On click it checks the current hero's career and
 * records the chosen career, which is later used to select AI. It then closes the mode screen and
 * either opens the trial screen or starts loading a battle.
 */
using UnityEngine;
using UnityEngine.UI;



public class BattleModelItemMediator : BaseMediator
{
    [SerializeField]
    private Button Btn;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Desc;
    [SerializeField]
    private Image Icon;
    [SerializeField]
    private Animation anim;

    /// <summary>
    /// Entry animation state, paused at its first frame until the delay action enables it.
    /// </summary>
    private AnimationState enter;

    private BattleModelData battleModelData;
    private BattleModelInfo info;
    private string CareerName;
    private DelayAction delayAction;
    public override RSG.IPromise DoInit()
    {
        battleModelData = (BattleModelData)systemData;
        app.touchSystem.Regist(Btn, OnChooseClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {

        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // The delay action is unregistered so that it cannot fire after the card has stopped.
        app.updateSystem.unregist(delayAction);
        return base.DoStop();
    }

    public void setData(BattleModelInfo info, int index)
    {
        // Rewinds the enter clip and samples it so the card shows the first frame, then disables
        // it; the delay re-enables it after 0.1 + index * 0.1 s, so card 0 starts at 0.2 s and
        // card 3 at 0.5 s.
        enter = anim["enter"];
        enter.time = 0;
        this.anim.Sample();
        enter.enabled = false;
        this.delayAction = new DelayAction(0.1f + index * 0.1f, () =>
        {
            enter.enabled = true;
        });
        app.updateSystem.regist(delayAction);
        this.info = info;
        // The icon asset is named by the career's integer value.
        this.Icon.sprite = app.assetSystem.loadBattleModelAsset(((int)info.type).ToString());
        UpdateUI();
    }

    void UpdateUI()
    {
        // OnLanguageChange also calls this method, so info may not be set yet.
        if (info == null)
        {
            return;
        }
        switch (info.type)
        {
            case CareerType.Warrior:
                Name.text = AppData.GetLangStr("BattleModel_warriorName");
                Desc.text = AppData.GetLangStr("BattleModel_warriorDesc");
                CareerName = AppData.GetLangStr("BattleModel_warriorCareer");
                break;
            case CareerType.Archer:
                Name.text = AppData.GetLangStr("BattleModel_archerName");
                Desc.text = AppData.GetLangStr("BattleModel_archerDesc");
                CareerName = AppData.GetLangStr("BattleModel_archerCareer");
                break;
            case CareerType.Wizard:
                Name.text = AppData.GetLangStr("BattleModel_wizardName");
                Desc.text = AppData.GetLangStr("BattleModel_wizardDesc");
                CareerName = AppData.GetLangStr("BattleModel_wizardCareer");
                break;
            // The default branch sets the name and description and leaves CareerName unchanged.
            default:
                Name.text = AppData.GetLangStr("BattleModel_defName");
                Desc.text = AppData.GetLangStr("BattleModel_defDesc");
                break;
        }
    }

    private void OnChooseClick()
    {
        RoleInfo roleInfo = app.appData.roles.Find(r => { return r.roleId == app.appData.userInfo.roldId; });
        // The Normal card is open to every hero; a career card requires the current hero to have
        // that career, otherwise a tip is shown and nothing else happens.
        if (info.type != CareerType.Normal && roleInfo.config.Career != info.type)
        {
            app.tipsSystem.Show(AppData.languageData.GetString("battleMod_LimitTip"));
            return;
        }
        // The choice is stored globally; CreateEnemyData and CreateMateData read it to filter AI
        // configs when the battle loads.
        GMConfig.AI_Career = info.type;
        switch (info.type)
        {
            case CareerType.Warrior:
                app.cpsSystem.EventRequest("900001", "1");
                break;
            case CareerType.Archer:
                app.cpsSystem.EventRequest("900002", "1");
                break;
            case CareerType.Wizard:
                app.cpsSystem.EventRequest("900003", "1");
                break;
        }
        // The mode screen's system is removed in every path past the career check.
        stage.RemoveBean(system);
        // With a trial config and no guide running, the trial screen opens and receives the battle
        // type; otherwise the battle starts directly.
        if (RoleOrWeapSkinTrialSystem.IsTrial(app))
        {
            TrialConfig trialConfig = RoleOrWeapSkinTrialSystem.getTrialConfig(app);
            if (trialConfig == null || app.appData.guideData.isGuide) {
                EnterBattle();
                return;
            }
            app.Stage.AddSystem(new RoleOrWeapSkinTrialSystem(), new RoleOrWeapSkinTrialData(trialConfig, battleModelData.battleType));
        } else {
            EnterBattle();
        }
    }

    void EnterBattle()
    {
        var roleInfo = app.appData.roles.Find(r => { return r.roleId == app.appData.userInfo.roldId; });
        switch (roleInfo.config.Career)
        {
            case CareerType.Warrior:
                app.cpsSystem.EventRequest("90016", "1");
                break;
            case CareerType.Archer:
                app.cpsSystem.EventRequest("90018", "1");
                break;
            case CareerType.Wizard:
                app.cpsSystem.EventRequest("90017", "1");
                break;
        }
        // This event id is "90" followed by the role id.
        app.cpsSystem.EventRequest("90" + app.appData.userInfo.roldId, "1");

        // The transition shows a random tip before the loading stage replaces the current stage.
        app.transitionSystem.Show(2, AppData.GetLangStr(Utils.GetRandomInList<TipsConfig>(app.configData.tipsConfigs).Tips), false);
        BattleLoadingData battleLoadingData = new BattleLoadingData();
        app.RunWithStage(new BattleLoadingStage(), battleLoadingData);
    }
    public override void OnLanguageChange(params object[] obj)
    {
        base.OnLanguageChange(obj);
        UpdateUI();
    }
}
