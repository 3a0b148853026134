/*
 * Runs the end-of-battle result screen. When BattleData signals game over, it shows the settlement
 * either at once or after a rewarded ad with a 4 second fallback timer. It then sends analytics
 * events and computes rank, exp, gold, diamond and dan-star rewards into the user data, saving
 * each change. Amounts and dan/star flags are kept in fields, and StartAction plays them back as a
 * chain of DelayActions whose start times add up: dan panel, star change, exp count-up, box exp,
 * then the button row. The double button replays the star step after an ad, and DoStop applies
 * unspent exp, restores the selected role and unregisters its data listeners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class BattleResultMediator : BaseMediator
{
    public Image          titleBg;
    public Image          ImgWin;
    public BattleMedalEffect DanView;

    public Text  TextRanking;
    public Image IconRanking;

    public Text   TextNowAddExp;
    public Slider ExpSlider;

    [SerializeField]
    private GameObject ExpBgAnim;

    public Text TextNowLevel;
    public BattleResultRewardMediator RewardItem1;
    public BattleResultRewardMediator RewardItem2;
    public BattleResultRewardMediator DanRewardItem1;
    public BattleResultRewardMediator DanRewardItem2;

    public GameObject BattleResultView;
    [SerializeField]
    private GameObject BtnNormalContent;
    public Button BtnDouble;
    public Button BtnContinue;
    [SerializeField]
    private Text doubleTxt;
    [SerializeField]
    private GameObject doubleStar;
    private BattleData battleData;

    private FightUIData fightUIData;

    [SerializeField]
    private GameObject MVPTip;
    [SerializeField]
    private Text       MVPText;

    [SerializeField]
    private BattleResultBoxMediator resultBox;
    public GameObject               ImgAd;

    private bool          rankState;
    /// <summary>
    /// Stays null unless OnGameOver took the ad path; ShowSettlement checks for null before
    /// unregistering it.
    /// </summary>
    private DelayAction   delayAction;
    /// <summary>
    /// Exp earned this battle that has not yet been applied; expAction drains it one point per
    /// frame and DoStop applies whatever is left.
    /// </summary>
    private int           addExp;
    private BigInteger    addGold;
    private int           addDiamond;
    /// <summary>
    /// UpgradeStar sets isAddDan or isAddStar, ShowDanChangPanal and ShowStarChange read these
    /// flags to pick animations and timings, and ShowBtnAction clears them once the sequence ends;
    /// isRemoveDan and isRemoveStar are read and cleared the same way.
    /// </summary>
    private bool          isRemoveDan;
    private bool          isRemoveStar;
    private bool          isAddDan;
    private bool          isAddStar;
    /// <summary>
    /// Set when the double-button ad completes on a win; OnBtnContinueClick uses it to choose which
    /// event to send.
    /// </summary>
    private bool          isDubble = false;

    public override IPromise DoInit()
    {
        battleData = stageData as BattleData;
        fightUIData = systemData as FightUIData;
        // OnGameOver is the entry point of the whole settlement; DoStop removes this listener.
        battleData.regist(BattleData.GAME_OVER, OnGameOver);
        BattleResultView.SetActive(false);
        app.touchSystem.Regist(BtnDouble, OnBtnDoubleClick);
        app.touchSystem.Regist(BtnContinue, OnBtnContinueClick);
        system.AddMediator(RewardItem1);
        system.AddMediator(RewardItem2);

        // While the result screen is up, the selected role is the one used in battle; DoStop puts
        // back userInfo.roldId.
        app.appData.userInfo.selectRoleId = battleData.playerInfo.roleConfig.ID;
        app.appData.userInfo.commit();

        BtnNormalContent.SetActive(false);
        BtnDouble.gameObject.SetActive(true);
        BtnContinue.gameObject.SetActive(true);
        // When drops are shown first, StartAction is reached through this event; otherwise
        // ShowSettlement calls it directly.
        fightUIData.regist(FightUIData.START_RESULT_ACTION, StartAction);
        
        system.AddMediator(resultBox);
        system.AddMediator(DanView);
        PlayerExpConfig pe = app.configData.playerExpConfigs[app.appData.userInfo.level];
        // The slider shows progress within the current level as exp over that level's threshold,
        // cast to float so the division keeps its fraction: 30 of 120 gives 0.25.
        ExpSlider.value = (float)app.appData.userInfo.exp / pe.Exp;
        app.appData.iapData.regist(IapData.STATUS_CHANGE, OnIAPStatusChang);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Sets the ad icon for the current purchase state; later changes arrive through
        // STATUS_CHANGE.
        OnIAPStatusChang(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Applies any exp the count-up did not reach, such as when the player leaves before
        // expAction finishes; addExps subtracts it, leaving addExp at 0.
        addExps(addExp);
        battleData.unregist(BattleData.GAME_OVER, OnGameOver);

        if(battleData.isFirstBattle == 0)
        {
            app.cpsSystem.EventRequest("12","1");
        }
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();
        // Unity defers Destroy to the end of the frame, so the unregister calls below still run on
        // a live object.
        Destroy(gameObject);
        fightUIData.unregist(FightUIData.START_RESULT_ACTION, StartAction);
        app.appData.iapData.unregist(IapData.STATUS_CHANGE, OnIAPStatusChang);
        return base.DoStop();
    }

    private void ReportBattleTotalTime()
    {
        // startTime is set by BroadcastMediator when the start animation ends. Durations fall into
        // 30 second buckets: 75 s sends the third event, and 180 s or longer sends none.
        TimeSpan ts = DateTime.Now - battleData.startTime;
        if(ts.TotalSeconds < 30)
        {
            app.cpsSystem.EventRequest("90001","1");
        } 
        else if(ts.TotalSeconds < 60)
        {
            app.cpsSystem.EventRequest("90002","1");
        }
        else if(ts.TotalSeconds < 90)
        {
            app.cpsSystem.EventRequest("90003","1");
        }
        else if(ts.TotalSeconds < 120)
        {
            app.cpsSystem.EventRequest("90004","1");
        }
        else if(ts.TotalSeconds < 150)
        {
            app.cpsSystem.EventRequest("90005","1");
        }
        else if(ts.TotalSeconds < 180)
        {
            app.cpsSystem.EventRequest("90006","1");
        }
    }

    private void ReportCareerRank()
    {
        int key = 0;
        // Each career has its own block of three keys offset by rank: Warrior 90007 to 90009,
        // Wizard 90010 to 90012, Archer 90013 to 90015.
        switch(battleData.playerInfo.roleConfig.Career)
        { 
            case CareerType.Warrior:
                if(battleData.Ranking <= 3)
                {
                    key = 90006 + battleData.Ranking;
                }
                break;
            case CareerType.Archer:
                if(battleData.Ranking <= 3)
                {
                    key = 90012 + battleData.Ranking;
                }
                break;
            case CareerType.Wizard:
                if(battleData.Ranking <= 3)
                {
                    key = 90009 + battleData.Ranking;
                }
                break;
        }
        if(battleData.Ranking <= 3)
        {
            app.cpsSystem.EventRequest(key.ToString(),"1");
        }
    }

    private void ReportSkillUseCount()
    {
        foreach(KeyValuePair<string,int> i in battleData.skillUserCount)
        {
            app.cpsSystem.EventRequest((20000+i.Key).ToString(),i.Value.ToString());
        }
    }

    private void ReportSkillHitCount()
    {
        foreach(KeyValuePair<string,int> i in battleData.skillHitCount)
        {
            app.cpsSystem.EventRequest((30000+i.Key).ToString(),i.Value.ToString());
        }
    }

    private void ReportSkillSelectCount()
    {
        foreach(KeyValuePair<string,int> i in battleData.skillSelectCount)
        {
            app.cpsSystem.EventRequest((40000+i.Key).ToString(),i.Value.ToString());
        }
    }

    private void OnGameOver(object[] obj)
    {
        // With an advance consumption, an ad plays and the settlement waits a fixed 4 seconds on
        // the update system whether or not the ad finishes; without it, an interstitial is shown
        // and the settlement runs immediately.
        if (battleData.advanceConsume > 0)
        {
            //暂时写死4秒
            delayAction = new DelayAction(4f, () =>
            {
                ShowSettlement();
            });

            app.updateSystem.regist(delayAction);

            // The ad callback only reports completion, split by battle type; it does not affect
            // rewards or timing.
            app.adSystem.PlayRewardedVideoAd(1, delegate(bool isOver, int adType)
            {
                if (isOver)
                {
                    if (battleData.battleType == BattleType.Single)
                    {
                        app.cpsSystem.EventRequest("911003", "1");
                    }
                    else
                    {
                        app.cpsSystem.EventRequest("911004", "1");
                    }
                }
            });
          
        }
        else
        {
            app.adSystem.ShowScreenInsertion(false);
            ShowSettlement();

        }
    }

    private void ShowSettlement()
    {
        if (delayAction != null)
        {
            app.updateSystem.unregist(delayAction);
        }
        // Boss battles stop here, so this mediator shows no result view and produces no reports or
        // rewards for them.
        if (battleData.battleType == BattleType.Boss)
        {
            return;
        }
        BattleResultView.SetActive(true);
        ReportBattleTotalTime();
        ReportCareerRank();
        ReportSkillUseCount();
        ReportSkillHitCount();
        ReportSkillSelectCount();
        app.adSystem.ShowBanner();
        JumpGuide();

        bool isWin = battleData.IsWin();

        SetTitle(isWin);

        ChangeUserWinCount(isWin);

        UpdateRank();

        UpdateMVP();

        CalcRewardDiamond();

        CalcRewardGold();

        CalcExp();

        AddBoxExp();

        UpdateDoubleBtn(isWin);

        AddUIRole(isWin);

        UpdateRankData(isWin);

        PlaySound(isWin);

        BtnDouble.gameObject.SetActive(isWin);

        UpdateTask(isWin);

        SendBattleCps(isWin);

        // Must run before StartAction: on first place it calls UpgradeStar, which sets the
        // isAddDan or isAddStar flag that the animation chain reads.
        CalcDanReward();

        // With drops, BattleResultPlunderSystem is added and StartAction is left to the
        // START_RESULT_ACTION listener registered in DoInit; without drops the chain starts now.
        if(battleData.playerInfo.drops.Count > 0)
        {
            stage.AddSystem(new BattleResultPlunderSystem());
            //进入战斗结算界面就弹出掉落物
        }
        else
        {
            StartAction(null);
        }
    }

    /// <summary>
    /// Each step schedules its work at the running time and returns the time the next step may
    /// start. With only a star added and star duration d: start 0 is raised to 1, star change at 1,
    /// exp count at 1 + d, box exp at 1.5 + d, buttons at 2.5 + d.
    /// </summary>
    private void StartAction(object[] obj)
    {
        float totalTime = 0;
        totalTime = ShowDanChangPanal(totalTime);
        // Gives the result view at least one second on screen before the star change, even when no
        // dan panel plays.
        totalTime = Mathf.Max(totalTime, 1);
        totalTime = ShowStarChange(totalTime);
        totalTime = ShowExpChange(totalTime);
        totalTime = ShowBoxExpChange(totalTime);
        totalTime = ShowBtnAction(totalTime);
    }

    private float ShowDanChangPanal(float totalTime)
    {
        if (isAddDan)
        {
            fightUIData.ShowUpDanPanle();
            fightUIData.commit();
            // Reserves 4.5 seconds for the dan-up panel before the star change starts.
            totalTime +=  4.5f;
        }
        return totalTime;
    }

    /// <summary>
    /// Schedules the FightUIData change at the given start time, then advances the time by the
    /// BattleMedalEffect duration of every flag that is set; two set flags add both durations.
    /// </summary>
    private float ShowStarChange(float totalTime)
    {
        //星星动画
        DelayAction starView = new DelayAction(totalTime, () =>
         {
            //星星动画显示之后，真正改变星星数据
            if (isAddDan)
            {
                fightUIData.addDan();
            }
            if (isAddStar)
            {
                fightUIData.addStar();
            }
            if (isRemoveDan)
            {
                fightUIData.removeDan();
            }
            if (isRemoveStar)
            {
                fightUIData.removeStar();
            }
            // A single commit after all changes, so listeners see the combined result once.
            fightUIData.commit();
        });
        app.updateSystem.regist(starView);
        if (isAddDan)
        {
            totalTime += BattleMedalEffect.GetAddDanTime();
        }

        if (isAddStar)
        {
            totalTime += BattleMedalEffect.GetAddStartTime();
        } 

        if (isRemoveDan)
        {
            totalTime += BattleMedalEffect.GetRemoveDanTime();
        }

        if (isRemoveStar)
        {
            totalTime += BattleMedalEffect.GetRemoveStartTime();
        }
        return totalTime;
    }

    private float ShowExpChange(float totalTime)
    {
        //增加exp

        DelayAction t = new DelayAction(totalTime,  () => {
            StartCoroutine(expAction());
        });
        app.updateSystem.regist(t);
        // The next step starts 0.5 s after the count-up begins, not after it ends, since the
        // count-up takes one frame per exp point.
        totalTime += 0.5f;
        return totalTime;
    }

    private float ShowBoxExpChange(float totalTime)
    {
        DelayAction r = new DelayAction(totalTime, () =>
        {
            fightUIData.changeBoxExp();
            fightUIData.commit();
        });
        app.updateSystem.regist(r);
        // Allows one second for the box step before the buttons appear.
        totalTime += 1f;
        return totalTime;
    }

    private float ShowBtnAction(float totalTime)
    {
        // Shows the buttons only once every earlier step's time has passed, and clears the flags
        // so a replay from the double button starts from false.
        DelayAction s = new DelayAction(totalTime, () => {
            BtnNormalContent.SetActive(true);
            isAddDan = false;
            isAddStar = false;
            isRemoveDan = false;
            isRemoveStar = false;
        });
        app.updateSystem.regist(s);
        return totalTime;
    }
   

    private void SendBattleCps(bool isWin)
    {
        if(isWin)
        {
            // On a win the event is picked from GMConfig.AI_Career, not the battle role's career;
            // a career outside these three sends nothing here.
            switch(GMConfig.AI_Career)
            {
                case CareerType.Warrior:
                    app.cpsSystem.EventRequest("900004", "1");
                    break;
                case CareerType.Archer:
                    app.cpsSystem.EventRequest("900005", "1");
                    break;
                case CareerType.Wizard:
                    app.cpsSystem.EventRequest("900006", "1");
                    break;
            }
            app.cpsSystem.EventRequest("50003", "1");
            if(battleData.isFirstBattle == 1)
            {
                app.cpsSystem.EventRequest("101", "1");//新手战斗胜利
            }
        } else
        {
            app.cpsSystem.EventRequest("50002", "1");
        }
    }

    private void UpdateTask(bool isWin)
    {
        if (isWin)
        {
            // Only wins count toward the daily battle win task, by one each time.
            UpdateTaskCmd task = new UpdateTaskCmd(app);
            task.Send(TaskConditionType.Daily_Battle_Win, 0, 1);
        }
    }

    private void PlaySound(bool isWin)
    {
        string key = isWin ? "win" : "fail";
        app.audioSystem.PlayMusic(key, false);
    }

    private void UpdateDoubleBtn(bool isWin)
    {
        // On a loss the same button shows the alternate label with its star icon; OnLanguageChange
        // calls this again to re-localize the text.
        doubleTxt.text = isWin ? AppData.GetLangStr("canvas_double") : AppData.GetLangStr("canvas_NoRemoveStar");
        doubleStar.SetActive(!isWin);
    }

    private void AddUIRole(bool isWin)
    {
        stage.AddSystem(new UIRoleSystem());
        UIRoleData roleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        roleData.motion = isWin ? MotionState.Win : MotionState.Fail;
        //胜利给个彩带，失败就侧身站着
        if(isWin)
        {
            roleData.CreateCaiDai();
        } else
        {
            roleData.localEulerAngles = new UnityEngine.Vector3(0,-135,0);
        }

        // The weapon skin is copied to the UI model only when the battle hero has one; its
        // resource comes from skinConfigs by the skin ID.
        WeaponSkinInfo wInfo = battleData.playerInfo.GetComponent<HeroModelComponent>().weaponSkinInfo;
        if(wInfo != null)
        {
            roleData.UpdateWeaponSkin(app.configData.skinConfigs[wInfo.ID].Res);
        }

        roleData.commit();
    }

    private void UpdateRankData(bool isWin)
    {
        CareerType career = battleData.playerInfo.roleConfig.Career;
        // Kills are added for every result and wins only on a win, both keyed by the battle role's
        // career, then sent with UpdateRankCmd.
        app.appData.rankData.TodayKill[career] += battleData.playerInfo.GetComponent<CurrentAttributeComponent>().killCount;
        if (isWin)
        {
            app.appData.rankData.TodayWin[career]++;
        }
        new UpdateRankCmd(app).Send();
    }

    private void AddBoxExp()
    {
        // Box exp from gameConfig[56] is added on every settlement, win or loss, and saved right
        // away.
        app.appData.battleResultBoxData.addExp(app.configData.gameConfig[56].Value);
        SaveBattleResultBoxDataCmd cmd = new SaveBattleResultBoxDataCmd(app);
        cmd.Send();
    }

    //增加基础pvp连胜次数
    private void ChangeUserWinCount(bool isWin)
    {
        // The counter caps at 2: each win below that raises it and reports win_1 or win_2, and
        // later wins change nothing.
        if(isWin && app.appData.userInfo.winTimes < 2)
        {
            app.appData.userInfo.winTimes ++;
            SaveUserInfoCmd cmd = new SaveUserInfoCmd(app);
            cmd.Send();
            app.platformSystem.reportEvent("win_" + app.appData.userInfo.winTimes);
        }
    }

    private void JumpGuide()
    {
        // If the guide has not reached step 3, every open guide is closed and it jumps straight to
        // step 3.
        if(app.appData.guideData.closeIndex < 3)
        {
            app.appData.guideData.closeAll();
            app.appData.guideData.jumpToStep(3);
            app.appData.guideData.commit();
        }
    }

    private void SetTitle(bool isWin)
    {
        titleBg.overrideSprite = app.assetSystem.LoadBattleSpriteAsset(isWin ? "di_shengli" : "di_shibbai");
        ImgWin.sprite = app.assetSystem.LoadBattleSpriteAsset(isWin ? "battle_victory" : "battle_failure");
    }

    private void UpdateRank()
    {
        // Ranks 1 to 3 use their own icons, no1 to no3; any other rank uses the nor icon with the
        // number shown as text.
        if (battleData.Ranking <= 3)
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("no" + battleData.Ranking);
            TextRanking.gameObject.SetActive(false);
        }
        else
        {
            IconRanking.overrideSprite = app.assetSystem.LoadBattleSpriteAsset("nor");
            TextRanking.gameObject.SetActive(true);
            TextRanking.text = battleData.Ranking.ToString();
        }
    }

    private void UpdateMVP()
    {
        // The bonus percentage text is always filled, but both the tip and the text show only for
        // the MVP.
        bool mvp = battleData.entityComponent.IsMVP(battleData.playerInfo);
        MVPTip.SetActive(mvp);
        MVPText.text = string.Format("+{0}%", app.configData.gameConfig[52].Value);
        MVPText.gameObject.SetActive(mvp);
    }

    private void CalcExp()
    {
        //排名奖励
        int rank = battleData.Ranking;

        // Ranks 1 to 3 take fixed values from gameConfig 32, 31 and 30. Lower ranks get two per
        // player finishing below them: with 9 enemies and rank 6, (9 + 1 - 6) * 2 = 8.
        switch (rank)
        {
            case 1:
                addExp = app.configData.gameConfig[32].Value;
                break;
            case 2:
                addExp = app.configData.gameConfig[31].Value;
                break;
            case 3:
                addExp = app.configData.gameConfig[30].Value;
                break;
            default:
                addExp = (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking) * 2;
                break;
        }
        addExp = MVPAddition(addExp);
        // Only the text is set here; the exp itself is applied later by expAction or DoStop.
        TextNowAddExp.text = "+" +addExp;
        TextNowLevel.text = "" + app.appData.userInfo.level ;
    }


    private int MVPAddition(int addExp)
    {
        // Adds the gameConfig[52] percentage with integer arithmetic: 8 exp at 20 gives 8 + 160 /
        // 100 = 9.
        if(battleData.entityComponent.IsMVP(battleData.playerInfo))
        {
            //计算当前排名下奖励百分比
             return addExp + addExp * app.configData.gameConfig[52].Value / 100;
        } else 
        {
            return addExp;
        }
    }

    /// <summary>
    /// Applies one exp point per frame until addExp reaches 0, so the slider and level text animate
    /// step by step.
    /// </summary>
    IEnumerator expAction()
    {
        ExpBgAnim.SetActive(true);
        while (addExp>0)
        {
            addExps(1);
            yield return null;
        }
    }

    void addExps(int exp)
    {
        addExp -= exp;
        PlayerExpConfig pe = app.configData.playerExpConfigs[app.appData.userInfo.level];
        // Exp exactly equal to the threshold does not level up; the player needs to go above it.
        // Only one level is gained per call, which is enough here because a battle gives less exp
        // than any level's threshold.
        if (app.appData.userInfo.exp + exp > pe.Exp)
        {
            app.appData.userInfo.level++;
            // The level-up event id is 400 plus the new level, so reaching level 5 sends 405;
            // platform events cover only levels 3 to 13.
            app.cpsSystem.EventRequest("" + (400+app.appData.userInfo.level), "1");
            if (app.appData.userInfo.level >= 3 && app.appData.userInfo.level <= 13)
            {
                app.platformSystem.reportEvent("level_" + app.appData.userInfo.level);
            }
            TextNowLevel.text = "" + app.appData.userInfo.level;
            // Carries the overflow into the new level: exp 118 with threshold 120 plus 5 gives a
            // level up and exp 3. pe is then reloaded so the slider uses the new level's
            // threshold.
            app.appData.userInfo.exp = app.appData.userInfo.exp + exp - pe.Exp;
            pe = app.configData.playerExpConfigs[app.appData.userInfo.level];
        }
        else
        {
            app.appData.userInfo.exp += exp;
        }
        // Saves on every call, so a count-up of N points sends N save commands.
        DoSaveUserInfo();
        ExpSlider.value = (float) app.appData.userInfo.exp / pe.Exp;
    }

    private void CalcRewardGold()
    {
        // The price item is 10000 plus the merge level minus 2, never below 10001: merge level 5
        // gives item 10003, and merge level 2 gives 10001.
        int index = app.appData.mergeData.MergeLevel - 2;
        index = index >= 1 ? index : 1;
        var id = 10000 + index;
        var itemV = app.configData.itemConfig[id];

        //用最高合成的等级来取
        if (battleData.Ranking == 1)
        {
            // First place gets price × (100 − merge level) × 10 / 10000 and others use factor 5.
            // With price 1000 and merge level 5 that is 95 for first and 47 otherwise, since
            // integer division truncates 47.5.
            addGold = (app.appData.mergeData.GetCurrentPrice(itemV.ID, itemV.Gold)
                        * (100 - app.appData.mergeData.MergeLevel)
                        * 10) / 10000;
        }
        else
        {
            addGold = (app.appData.mergeData.GetCurrentPrice(itemV.ID, itemV.Gold)
                        * (100 - app.appData.mergeData.MergeLevel) 
                        * 5) / 10000;
        }

        // Coins are stored as a string and summed through BigInteger, so totals beyond the range
        // of long still add.
        app.appData.userInfo.coin =
            (BigInteger.Parse(app.appData.userInfo.coin) + addGold).ToString();
        DoSaveUserInfo();
        // No dan info is passed, so setData takes 666 as the item id shown for the coin.
        RewardItem1.setData(ItemType.Coin, null, addGold, 666, 1);
    }

    private void CalcRewardDiamond()
    {
        // Uses the same scheme as CalcExp, with gameConfig 29, 28 and 27 for the top three ranks.
        switch (battleData.Ranking)
        {
            case 1:
                addDiamond = app.configData.gameConfig[29].Value;
                break;
            case 2:
                addDiamond = app.configData.gameConfig[28].Value;
                break;
            case 3:
                addDiamond = app.configData.gameConfig[27].Value;
                break;
            default:
                addDiamond =
                    (battleData.mapInfo.totalEnemyCount + 1 - battleData.Ranking)* 2;
                break;
        }
        app.appData.userInfo.diamonds += addDiamond;
        DoSaveUserInfo();
        // With no dan info, setData uses 888 as the diamond's item id.
        RewardItem2.setData(ItemType.Diamond, null, addDiamond, 888, 1);
    }

    /// <summary>
    /// commit runs only after the save promise resolves, so listeners see the values once saved;
    /// callers do not wait on it.
    /// </summary>
    private void DoSaveUserInfo()
    {
        SaveUserInfoCmd cmd = new SaveUserInfoCmd(app);
        cmd.Send().Then(v => {
            app.appData.userInfo.commit();
        });
    }

    void CalcDanReward()
    {
        //判断是否可升星
        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);

        // Only first place earns a star here; a completed double-button ad can add one more.
        if (battleData.Ranking == 1)
        {
            UpgradeStar(danRewardInfo);
            DoSaveUserInfo();
        }
        // Only the first two reward items of the dan get a slot; each slot is added to the system
        // before its data is set.
        for (int i = 0; i < danRewardInfo.config.Items.Count; i++)
        {
            ItemConfig itemConfig = app.configData.itemConfig[danRewardInfo.config.Items[i]];
            if (i == 0)
            {
                system.AddMediator(DanRewardItem1);
                DanRewardItem1.gameObject.SetActive(true);
                DanRewardItem1.setData(itemConfig.Type, danRewardInfo, danRewardInfo.config.Nums[i], i, 1,false, danRewardInfo.state);
            }
            if (i == 1)
            {
                system.AddMediator(DanRewardItem2);
                DanRewardItem2.gameObject.SetActive(true);
                DanRewardItem2.setData(itemConfig.Type, danRewardInfo, danRewardInfo.config.Nums[i], i, 1,false, danRewardInfo.state);
            }
        }

        rankState = danRewardInfo.state;
    }

    private void UpgradeStar(DanRewardInfo danRewardInfo)
    {
        app.appData.userInfo.DanStar++;
        // A star past the dan's top star promotes: with Star 3 and DanStar 3 the increment gives
        // 4, so the dan rises and stars restart at 1.
        if (app.appData.userInfo.DanStar > danRewardInfo.config.Star)
        {
            // A dan at or above the list count is treated as the highest; it is clamped there and
            // the stars are held at the top.
            if (app.appData.userInfo.Dan >= app.appData.danRewardData.list.Count)
            {
                app.appData.userInfo.Dan = app.appData.danRewardData.list.Count;
                app.appData.userInfo.DanStar = danRewardInfo.config.Star;
            }
            else
            {
                app.appData.userInfo.Dan++;
                app.appData.userInfo.DanStar = 1;
                isAddDan = true;
                danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                // Each promotion sends 28000 plus the new dan; 18000 plus the dan is sent only the
                // first time that dan is reached, tracked by maxDan.
                app.cpsSystem.EventRequest("" + (28000 + app.appData.userInfo.Dan), "1");
                if (app.appData.userInfo.Dan > app.appData.userInfo.maxDan)
                {
                    app.cpsSystem.EventRequest("" + (18000 + app.appData.userInfo.Dan), "1");
                    app.appData.userInfo.maxDan = app.appData.userInfo.Dan;
                }
            }
        }
        else
        {
            isAddStar = true;
        }

        var eventKey = ReportDanAndStar(app.appData.userInfo.Dan,app.appData.userInfo.DanStar);

        if(eventKey != string.Empty)
        {
            app.platformSystem.reportEvent(eventKey);
        }
    }

    private string ReportDanAndStar(int dan,int star)
    {
        string result = string.Empty;
        bool show = false;
        // Dans 2 and 3 give a plain name, while dans 4 and 5 add a suffix that counts down with
        // the star: star 1 gives 3, star 2 gives 2, any other gives 1, so dan 4 star 1 is gold_3.
        // Other dans give an empty result, which UpgradeStar does not report.
        switch(dan)
        {
            case 2:
                result = "bronze";
                break;
            case 3:
                result = "sliver";
                break;
            case 4:
                result = "gold_";
                show = true;
                break;
            case 5:
                result = "Platinum_";
                show = true;
                break;
        }
        if(show)
        {
            if(star == 1)
            {
                result += 3;
            } else if(star == 2)
            {
                result += 2;
            } else 
            {
                result += 1;
            }
        }
        return result;
    }

    private void OnBtnDoubleClick()
    {
        if(battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("105", "1");
        }
        app.cpsSystem.EventRequest("3004","1");
        if(battleData.isFirstBattle == 0)
        {
         app.cpsSystem.EventRequest("6", "1");
        }

        // Nothing changes unless the ad completes; then, win or loss, UpgradeStar runs once more
        // and the button is hidden.
        app.adSystem.PlayRewardedVideoAd(1, delegate (bool isOver, int adType)
        {
            if (isOver)
            {
                if (battleData.isFirstBattle == 1)
                {
                    app.cpsSystem.EventRequest("107", "1");
                }
                if (battleData.IsWin())
                {
                    app.cpsSystem.EventRequest("3005","1");
                    isDubble = true;
                    BtnDouble.gameObject.SetActive(false);
                    DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                    UpgradeStar(danRewardInfo);
                    danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                    DoSaveUserInfo();
                }
                else
                {
                    app.cpsSystem.EventRequest("3007","1");
                    BtnDouble.gameObject.SetActive(false);
                    DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
                    UpgradeStar(danRewardInfo);
                    DoSaveUserInfo();
                }
                // Replays only the dan panel and star steps from time 0, without the one second
                // minimum that StartAction applies.
                float totalTime = 0f;
                totalTime = ShowDanChangPanal(totalTime);
                totalTime = ShowStarChange(totalTime);
            }
        });
    }

    private void OnBtnContinueClick()
    {
        if(battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("106", "1");
        }
        app.cpsSystem.EventRequest("3006","1");
        if(battleData.isFirstBattle == 0)
        {
            if(isDubble)
            {
                app.cpsSystem.EventRequest("7", "1");
            } else 
            {
                app.cpsSystem.EventRequest("8", "1");
            }
        }
        if(battleData.isFirstBattle == 1)
        {
            app.cpsSystem.EventRequest("108", "1");
        }
        // Returns to the lobby, telling it whether this battle was lost.
        LobbyStageData data = new LobbyStageData();
        data.isBattleFailed = !battleData.IsWin();
        app.RunWithStage(new LobbyStage(), data);
    }

    private void ClickNoAd()
    {
        stage.AddSystem(new IAPSystem());
    }

    /// <summary>
    /// ImgAd is hidden whenever IsAdWipe returns true.
    /// </summary>
    void OnIAPStatusChang(object[] obj)
    {
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        // The double button text is localized, so it is rebuilt for the current result.
        UpdateDoubleBtn(battleData.IsWin());
    }
}
