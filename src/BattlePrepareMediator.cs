/*
 * Shows the three upgradeable skills before a battle and lets the player raise one of them, or all
 * three at once, before the battle starts and this screen's system is removed. The all-skills
 * offer appears on exactly one of three buttons, picked by setBtn: remaining free uses come first,
 * then a held card item, and otherwise a rewarded ad. One isClick flag is shared by all six
 * handlers so that a repeated tap cannot grant twice. Guide progress is stored both when the
 * screen opens and when it stops.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattlePrepareMediator : BaseMediator {
    [SerializeField]
    private List<Button> skillBtns;
    [SerializeField]
    private List<Image> Icons;
    [SerializeField]
    private List<Text> skillNames;
    [SerializeField]
    private Button freeAllBtn;
    [SerializeField]
    private Button itemAllBtn;
    [SerializeField]
    private Button adAllBtn;
    [SerializeField]
    private Text freeAllText;
    [SerializeField]
    private Text surplus;

    public GameObject ImgAd;

    /// <summary>
    /// Config id of the item that the item button spends; setBtn and onClickItemAll both look it up
    /// by this id.
    /// </summary>
    const int freeItemId = 20002;//万能卡

    BattleData battleData;

    public override IPromise DoInit() {

        // The stage data must be a BattleData, because the as-cast yields null otherwise and every
        // skill method reads battleData.playerInfo.
        battleData = stageData as BattleData;

        // Moves the guide index forward to 11 and saves it; it is never moved back, so a player
        // already past step 11 is left untouched.
        if (app.appData.guideData.guideIndex < 11) {
            app.appData.guideData.guideIndex = 11;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }

        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        // Order matters: labels are filled first, then handlers are registered on all buttons, and
        // then setBtn decides which all-skills button is visible.
        updateSkills();
        addBtnClick();
        setBtn();
        return base.DoInit();
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        // When the guide is still at step 11 as the screen closes, that step is recorded as closed
        // and saved.
        if (app.appData.guideData.isInStep(11)) {
            app.appData.guideData.closeIndex = 11;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// Hides all three all-skills buttons and then activates exactly one. Example:
    /// freeAllSkillTimes 0 and the card count 2 show the item button with 2 remaining.
    /// OnLanguageChange runs it again so the formatted texts are rebuilt.
    /// </summary>
    void setBtn() {
        freeAllBtn.gameObject.SetActive(false);
        itemAllBtn.gameObject.SetActive(false);
        adAllBtn.gameObject.SetActive(false);

        //检查是否有免费的次数
        ItemInfo item = app.appData.itemData.GetItemByConfigId(freeItemId);

        if (app.appData.userInfo.freeAllSkillTimes > 0) {
            // The localized template receives the remaining free uses and gameConfig[44].Value as
            // its two format arguments.
            freeAllText.text = string.Format(AppData
                                            .GetLangStr("BattlePrepare_freeTimes"), app.appData.userInfo.freeAllSkillTimes, app.configData.gameConfig[44].Value);
            freeAllBtn.gameObject.SetActive(true);
        } else if (item != null && item.count > 0) {
            surplus.text = string.Format(AppData.GetLangStr("BattlePrepare_residue"), item.count);
            itemAllBtn.gameObject.SetActive(true);
        } else {
            adAllBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Skill slots 2, 3 and 4 feed UI entries 0, 1 and 2; the click handlers and addAllSkill use
    /// the same slot mapping.
    /// </summary>
    void updateSkills() {
        SkillComponent comp = battleData.playerInfo.GetComponent<SkillComponent>();
        var skill = comp.getSkillByIndex(2);


        Icons[0].overrideSprite = app.assetSystem.LoadSkillIconAsset(skill.GetSkillConfig().Icon);
        skillNames[0].text = AppData.GetLangStr(skill.GetSkillConfig().Name);

        skill = comp.getSkillByIndex(3);
        Icons[1].overrideSprite = app.assetSystem.LoadSkillIconAsset(skill.GetSkillConfig().Icon);
        skillNames[1].text = AppData.GetLangStr(skill.GetSkillConfig().Name);

        skill = comp.getSkillByIndex(4);
        Icons[2].overrideSprite = app.assetSystem.LoadSkillIconAsset(skill.GetSkillConfig().Icon);
        skillNames[2].text = AppData.GetLangStr(skill.GetSkillConfig().Name);
    }

    void addBtnClick() {
        app.touchSystem.Regist(skillBtns[0], onClickSkill0);
        app.touchSystem.Regist(skillBtns[1], onClickSkill1);
        app.touchSystem.Regist(skillBtns[2], onClickSkill2);
        app.touchSystem.Regist(freeAllBtn, onClickFreeAll);
        app.touchSystem.Regist(itemAllBtn, onClickItemAll);
        app.touchSystem.Regist(adAllBtn, onClickAdAll);
    }

    /// <summary>
    /// Set by the first handler that runs. Only onClickAdAll clears it again, either directly, in
    /// the ad callback or through clearClick, so after any other choice the screen stays locked
    /// until battle() removes it.
    /// </summary>
    bool isClick;

    /// <summary>
    /// Raises the slot-2 skill by one level, commits the component so listeners see it, then starts
    /// the battle; the next two handlers do the same for slots 3 and 4.
    /// </summary>
    void onClickSkill0() {
        if (isClick) return;
        isClick = true;

        app.cpsSystem.EventRequest("100005", "1");
        SkillComponent comp = battleData.playerInfo.GetComponent<SkillComponent>();
        var skill = comp.getSkillByIndex(2);
        comp.AddSkillLevel(skill.GetSkillConfig().ID);
        comp.commit();
        battle();
    }

    void onClickSkill1() {
        if (isClick) return;
        isClick = true;

        app.cpsSystem.EventRequest("100005", "1");
        SkillComponent comp = battleData.playerInfo.GetComponent<SkillComponent>();
        var skill = comp.getSkillByIndex(3);
        comp.AddSkillLevel(skill.GetSkillConfig().ID);
        comp.commit();
        battle();
    }

    void onClickSkill2() {
        if (isClick) return;
        isClick = true;

        app.cpsSystem.EventRequest("100005", "1");
        SkillComponent comp = battleData.playerInfo.GetComponent<SkillComponent>();
        var skill = comp.getSkillByIndex(4);
        comp.AddSkillLevel(skill.GetSkillConfig().ID);
        comp.commit();
        battle();
    }

    //免费
    void onClickFreeAll() {
        if (isClick) return;
        isClick = true;
        // This button is shown only while the count is above zero, so the decrement is made before
        // the save and commit.
        app.appData.userInfo.freeAllSkillTimes--;
        new SaveUserInfoCmd(app).Send();
        app.appData.userInfo.commit();

        addAllSkill();
        battle();
    }

    void onClickItemAll() {
        if (isClick) return;
        isClick = true;

        // The card count drops by one; setBtn showed this button only when the item existed with a
        // count above zero.
        app.appData.itemData.GetItemByConfigId(freeItemId).count--;
        new SaveItemInfoCmd(app).Send();
        app.appData.itemData.commit();

        app.cpsSystem.EventRequest("100004", "1");

        addAllSkill();
        battle();
    }

    void onClickAdAll() {
        if (isClick) return;
        isClick = true;

        app.cpsSystem.EventRequest("100026", "1");

        // The ad is skipped on the very first press ever (stored flag still 0) or when a
        // CountRoundRandom(0, 100) roll is at most gameConfig[54].Value. Example: a value of 30
        // and a roll of 25 grant the skills without an ad.
        if (app.localStorageSystem.GetInt("firstAdAllSkill", 0) == 0 ||
            Utils.CountRoundRandom(0, 100) <= app.configData.gameConfig[54].Value) {

            app.tipsSystem.Show(AppData.languageData.GetString("ad_dispenseTip"));

            app.cpsSystem.EventRequest("100027", "1");

            addAllSkill();
            battle();
            isClick = false;
        } else {
            // Skills are granted only when the ad reports it was watched to the end; isClick is
            // cleared either way so the player can try again.
            app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) => {
                if (isOver) {

                    app.cpsSystem.EventRequest("100009", "1");

                    addAllSkill();
                    battle();
                }
                isClick = false;
            });
        }

        // The flag is written on every press, in either branch, so only the first press ever can
        // pass the first condition.
        app.localStorageSystem.SetInt("firstAdAllSkill", 1);
        // Clears isClick after one second, even while the ad callback is still pending.
        Invoke("clearClick", 1f);
    }

    void clearClick() {
        isClick = false;
    }

    /// <summary>
    /// Each skill level is committed separately, so listeners see three changes; trialAllSkill
    /// marks this run as using all skills.
    /// </summary>
    void addAllSkill() {
        // The event fires once per all-skills grant, before the three levels are added to slots 2,
        // 3 and 4.
        app.cpsSystem.EventRequest("100003", "1");

        SkillComponent comp = battleData.playerInfo.GetComponent<SkillComponent>();
        var skill = comp.getSkillByIndex(2);
        comp.AddSkillLevel(skill.GetSkillConfig().ID);
        comp.commit();
        skill = comp.getSkillByIndex(3);
        comp.AddSkillLevel(skill.GetSkillConfig().ID);
        comp.commit();
        skill = comp.getSkillByIndex(4);
        comp.AddSkillLevel(skill.GetSkillConfig().ID);
        comp.commit();

        battleData.trialAllSkill = true;
    }

    /// <summary>
    /// Triggers the battle start on the shared battle data, commits it so listeners are notified,
    /// and then removes this screen's system from the stage.
    /// </summary>
    void battle() {
        battleData.ShowStart();
        battleData.commit();
        stage.RemoveBean(system);
    }

    public override void OnLanguageChange(object[] obj) {
        base.OnLanguageChange(obj);
        // Rebuilds the button texts so they use the newly chosen language.
        setBtn();
    }
}
