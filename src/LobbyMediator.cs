/*
 * Runs the lobby screen. It wires each button to a handler that either opens a subsystem on the
 * stage or starts a battle, and it keeps labels, icons and red-dot badges in step with app data by
 * subscribing to change events. DoInit registers the touch handlers and data listeners and starts
 * remote fetches for two icons and a download lock flag. DoStart moves the guide index forward,
 * calls the refresh handlers once with null to draw the initial state, then registers with the
 * update system. DoStop undoes those registrations. Battle buttons pass through TrialAndBattle,
 * which may open a trial system before EnterBattle switches to the battle loading stage.
 */
using DG.Tweening;
using RSG;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Implements IDragHandler so a drag on this object rotates the role preview, and UpdateAble so the
/// update system can call frameUpdate and secondUpdate once DoStart has registered it.
/// </summary>
public class LobbyMediator : BaseMediator,IDragHandler,UpdateAble
{
    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private Button startGame;
    [SerializeField]
    private Button startBossGame;
    [SerializeField]
    private Text BossTick;
    [SerializeField]
    private Button addCoin;
    [SerializeField]
    private Button addDiamond;
    [SerializeField]
    private Button setting;
    [SerializeField]
    private Button moreGame;
    [SerializeField]
    private Button levelReward;
    [SerializeField]
    private Button shop;
    [SerializeField]
    private Button hero;
    [SerializeField]
    private Button task;
    [SerializeField]
    private Button sign;
    [SerializeField]
    private Button sign2;
    [SerializeField]
    private Image sign2Image;
    [SerializeField]
    private GameObject signTips;
    [SerializeField]
    private Text signTipsTxt;
    [SerializeField]
    private Button dan;
    [SerializeField]
    private Button newbie;
    [SerializeField]
    private Image newbieIcon;
    [SerializeField]
    private Button weaponSkin;
    [SerializeField]
    private Image weaponIcon;
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Text diamondTxt;
    [SerializeField]
    private Button dial;
    [SerializeField]
    private Text rankTxt;
    [SerializeField]
    private Text rankTime;
    [SerializeField]
    private Button rank;
    [SerializeField]
    private Text lvTxt;
    [SerializeField]
    private Slider expBar;
    [SerializeField]
    private Text danTxt;
    [SerializeField]
    GameObject starGrid;
    [SerializeField]
    Image starImg;
    [SerializeField]
    GameObject RoleImage;
    [SerializeField]
    private Image lv_red;
    [SerializeField]
    private Image sign_red;
    [SerializeField]
    private Image dial_red;
    [SerializeField]
    private Image shop_red;
    [SerializeField]
    private Image task_red;
    [SerializeField]
    private Image hero_red;
    [SerializeField]
    private Animation level_reward_ani;
    public Button IAP;
    public Image IapIcon;
    public Button download;
    public Button extraGame;
    public Image extraIcon;
    /// <summary>
    /// Starts at "0", which sends downLoadClick down the direct download path. The remote text
    /// fetched in DoInit replaces it as is, and any other value, including "0" followed by a
    /// newline, opens DownloadGameSystem instead.
    /// </summary>
    private string downLoadLock = "0";
    /// <summary>
    /// The rank entry that OnRankChange is attached to. It is kept so the listener can be removed
    /// when the role changes or the lobby stops.
    /// </summary>
    private RankInfo currentRankInfo;
    /// <summary>
    /// Ticks of the last extraGameClick that got through, used to drop repeat clicks within 3
    /// seconds. At 0 it is year 1, so the first click always passes.
    /// </summary>
    private long yiDaoClickTime = 0L;
    private long shouYouClickTime = 0L;

    private void Awake()
    {
        // Moves the bottom edge by minus the banner height and the top edge by minus the notch
        // height, so both offsets apply to the same rect.
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
    }

    public override IPromise DoInit()
    {
        // sign and sign2 below share signClick because OnSignRewardChange shows only one of them
        // at a time.
        app.touchSystem.Regist(startGame, startGameClick);
        app.touchSystem.Regist(startBossGame, startBossGameClick);
        app.touchSystem.Regist(addCoin, addCoinClick);
        app.touchSystem.Regist(addDiamond, addDiamondClick);
        app.touchSystem.Regist(levelReward, levelRewardClick);
        app.touchSystem.Regist(shop, shopClick);
        app.touchSystem.Regist(hero, heroClick);
        app.touchSystem.Regist(setting, settingClick);
        app.touchSystem.Regist(moreGame, moreGameClick);
        app.touchSystem.Regist(task, taskClick);
        app.touchSystem.Regist(sign, signClick);
        app.touchSystem.Regist(sign2, signClick);
        app.touchSystem.Regist(dan, danClick);
        app.touchSystem.Regist(dial,onDialBtnClick);
        app.touchSystem.Regist(newbie, OnNewbieClick);
        app.touchSystem.Regist(weaponSkin, OnWeaponSKinClick);
        app.touchSystem.Regist(rank, rankClick);
        app.touchSystem.Regist(IAP, IapClick);
        app.touchSystem.Regist(extraGame, extraGameClick);
        app.touchSystem.Regist(download, downLoadClick);
        app.appData.userInfo.regist(UserInfo.COIND_CHANGE, OnCoinChange);
        app.appData.userInfo.regist(UserInfo.DIAMOND_CHANGE, OnDiamondChange);
        // Both level and exp changes go to OnExpChange, because the bar's maximum depends on the
        // level.
        app.appData.userInfo.regist(UserInfo.LEVEL_CHANGE, OnExpChange);
        app.appData.userInfo.regist(UserInfo.EXP_CHANGE, OnExpChange);
        app.appData.userInfo.regist(UserInfo.RANK_CHANGE, OnDanChange);
        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        
        app.appData.taskData.regist(TaskData.TASK_LIST_CHANGE, OnTaskChange);
        app.appData.itemData.regist(ItemData.ITEM_CHANGE, OnItemChange);
        app.appData.signInfo.regist(SignInfo.DAY_CHANGE, OnSignRewardChange);
        app.appData.userInfo.regist(UserInfo.DIAL_FREE_COUNT, OnDialRewardChange);
        app.appData.userInfo.regist(UserInfo.NEWBIT_EQUIP_TIME, onNewbieEquipChange);
        moreGame.gameObject.SetActive(app.platformSystem.platformInfo.IsShowMoreGameBtn);

        // The image fetches resolve asynchronously, so the icons may update after DoStart has run.
        // Each fetch reports its event only on success, and no failure branch is attached here, so
        // on failure the icon keeps its default sprite.
        new ImageMsgCmd(app).Send("https://cdn.example/ldwz/game_icon.png").Then((Sprite texture) => {
            app.cpsSystem.EventRequest("910025", "1");
            extraIcon.overrideSprite = texture;
        });
        IAP.gameObject.SetActive(Config.isIAP);
        new ImageMsgCmd(app).Send("https://cdn.example/ldwz/iap_icon.png").Then((Sprite texture) => {
            app.cpsSystem.EventRequest("910000", "1");
            IapIcon.overrideSprite = texture;
        });
        // The lock flag stays "0" until this fetch resolves, so a click made earlier takes the
        // direct download path.
        new TextMsgCmd(app).Send("https://cdn.example/ldwz/download_lock_1.txt").Then((string str)=> {
            downLoadLock = str; 
        });

        // On this one channel platform, the extra game and download buttons stay hidden whatever
        // the fetches return.
        if (Config.channelPlatform==ChannelPlatform.XIAOMI)
        {
            extraGame.gameObject.SetActive(false);
            download.gameObject.SetActive(false);
        }
        // Invoke finds the method by its name string, so renaming showRoleImage breaks this call
        // silently. CancelInvoke in DoStop drops the call if the lobby stops within 0.1 s.
        Invoke("showRoleImage", 0.1f);
        return base.DoInit();
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        // The boss ticket label is built from language strings, so it is rebuilt here. Other
        // labels keep their text until their own events fire.
        refreshBossTick(null);
        
    }

    public override IPromise DoStart()
    {
        // Raises the guide index to the next checkpoint: 4, then 6, then 10. Only one step happens
        // per DoStart. For example, index 5 becomes 6, and index 10 or higher is left unchanged.
        if (app.appData.guideData.guideIndex < 4)
        {
            app.appData.guideData.guideIndex = 4;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        else if (app.appData.guideData.guideIndex < 6)
        {
            app.appData.guideData.guideIndex = 6;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        else if (app.appData.guideData.guideIndex < 10)
        {
            app.appData.guideData.guideIndex = 10;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        // The handlers ignore their argument, so passing null draws the current data before any
        // change event arrives.
        OnCoinChange(null);
        OnDiamondChange(null);
        OnExpChange(null);
        OnDanChange(null);
        // Besides setting their badges, OnLvRewardChange and OnShopRewardChange attach the
        // per-item listeners that DoStop removes below.
        OnLvRewardChange(null);
        OnSignRewardChange(null);
        OnDialRewardChange(null);
        OnShopRewardChange(null);
        OnTaskChange(null);
        OnItemChange(null);
        onNewbieEquipChange(null);
        OnSelectRoleChange(null);
        // Registering last means secondUpdate only starts after the initial labels are in place.
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        CancelInvoke();
        app.updateSystem.unregist(this);
        app.appData.userInfo.unregist(UserInfo.LEVEL_CHANGE, OnExpChange);
        app.appData.userInfo.unregist(UserInfo.EXP_CHANGE, OnExpChange);
        app.appData.userInfo.unregist(UserInfo.COIND_CHANGE, OnCoinChange);
        app.appData.userInfo.unregist(UserInfo.DIAMOND_CHANGE, OnDiamondChange);
        app.appData.userInfo.unregist(UserInfo.RANK_CHANGE, OnDanChange);
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        app.appData.taskData.unregist(TaskData.TASK_LIST_CHANGE, OnTaskChange);
        app.appData.signInfo.unregist(SignInfo.DAY_CHANGE, OnSignRewardChange);
        app.appData.userInfo.unregist(UserInfo.DIAL_FREE_COUNT, OnDialRewardChange);
        app.appData.userInfo.unregist(UserInfo.NEWBIT_EQUIP_TIME, onNewbieEquipChange);
        app.appData.itemData.unregist(ItemData.ITEM_CHANGE, OnItemChange);
        // Removes the per-item listeners that checkedShopFree and checkLvRedPoint attached; null
        // entries are skipped.
        int count = app.appData.shopItemsData.shopItemDatas.Count;
        for (int i = 0; i < count; i++)
        {
            ShopItemInfo shopItemInfo = app.appData.shopItemsData.shopItemDatas[i];
            if (shopItemInfo != null)
            {
                shopItemInfo.unregist(ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
            }
        }
        count = app.appData.levelRewardData.list.Count;
        for (int i = 0; i < count; i++)
        {
            LevelRewardInfo levelRewardInfo = app.appData.levelRewardData.list[i];
            if (levelRewardInfo != null)
            {
                levelRewardInfo.unregist(LevelRewardInfo.STATE_CHANGE, OnLvRewardChange);
            }
        }
        if (currentRankInfo != null)
        {
            currentRankInfo.unregist(RankInfo.RANK_CHANGE, OnRankChange);
        }
        AppData.languageData.unregist(LanguageData.LANGUAGE_CHANGE, OnLanguageChange);
        return base.DoStop();
    }

    private void EnterBattle(BattleType battleType)
    {
        // The selected role must exist in roles, or reading .config throws. Each career sends its
        // own event, and any other career sends none.
        switch(app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId).config.Career)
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
        // Sends a per-role event whose id is "90" followed by the role id, so role 3 gives "903".
        app.cpsSystem.EventRequest("90" + app.appData.userInfo.roldId, "1");
        // Shows the transition for 2 seconds with a random tip, then runs the loading stage with
        // the chosen battle type.
        app.transitionSystem.Show(2f, AppData.GetLangStr(Utils.GetRandomInList(app.configData.tipsConfigs).Tips));
        BattleLoadingData battleLoadingData = new BattleLoadingData();
        battleLoadingData.battleType = battleType;
        app.RunWithStage(new BattleLoadingStage(), battleLoadingData);
    }

    void OnCoinChange(object[] args)
    {
        // Returns early when the text is destroyed, because coin events can still arrive after the
        // lobby's objects are gone.
        if (coinTxt.IsDestroyed()) return;
        coinTxt.text = BigNumUtils.ToString(app.appData.userInfo.coin);
    }

    void OnDiamondChange(object[] args)
    {
        diamondTxt.text = app.appData.userInfo.diamonds.ToString();
    }

    void OnExpChange(object[] args)
    {
        lvTxt.text = app.appData.userInfo.level.ToString();
        // The level is 1-based and the list is 0-based, so level 1 reads list[0]. A level past the
        // end of the list throws here.
        int maxExp = app.appData.levelRewardData.list[app.appData.userInfo.level - 1].config.Exp;
        expBar.maxValue = maxExp;
        expBar.value = app.appData.userInfo.exp;
    }

    void OnDanChange(object[] args)
    {
        // Find returns null when no entry's ID matches Dan, and the dereferences below then throw,
        // so every reachable Dan needs an entry.
        DanRewardInfo danRewardInfo = app.appData.danRewardData.list.Find(reward => reward.config.ID == app.appData.userInfo.Dan);
        int starNo = 1;
        // Each call replaces the star images of starGrid with config.Star new ones. Stars owned up
        // to DanStar use sprite "lobby_star1" and the rest use "lobby_star2". For example, with
        // Star 5 and DanStar 3, the result is three of sprite 1 followed by two of sprite 2.
        foreach (Transform old in starGrid.transform)
        {
            // Unity defers Destroy until the end of the frame, so removing children while
            // iterating over the transform is fine.
            Destroy(old.gameObject);
        }
        for (int i = 1; i <= danRewardInfo.config.Star; i++)
        {
            Image star = GameObject.Instantiate(starImg, starGrid.transform);
            starNo=app.appData.userInfo.DanStar >= i ? 1 : 2;
            star.sprite = app.assetSystem.LoadLobbySpriteAsset("lobby_star" + starNo);
            // Clones are activated explicitly so they show even when the starImg template is
            // inactive.
            star.gameObject.SetActive(true);
        }
        dan.GetComponent<Image>().sprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon);        
        danTxt.text = AppData.GetLangStr(danRewardInfo.config.Name);
        dan.gameObject.SetActive(true);
    }

    void OnSelectRoleChange(object[] args)
    {
        RoleInfo roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        // Slot 0 of equipInfos is treated as the weapon slot and must hold an item.
        ItemInfo weaponInfo = roleInfo.equipInfos[0].itemInfo;
        // A skin in use for the weapon's type takes priority over the weapon's own icon.
        WeaponSkinInfo skinInfo = app.appData.weaponSkinData.GetUsedSkinByType(weaponInfo.config.WeaponType);
        if(skinInfo != null)
        {
            weaponIcon.sprite = app.assetSystem.LoadItemIconAsset(skinInfo.config.Icon);
        }
        else
        {
            weaponIcon.sprite = app.assetSystem.LoadItemIconAsset(weaponInfo.config.Icon);
        }
        // Moves the listener from the previous rank entry to the new one so only one entry updates
        // rankTxt.
        if(currentRankInfo!=null)
        {
            currentRankInfo.unregist(RankInfo.RANK_CHANGE, OnRankChange);
        }
        // Picks, for the current rank type and the role's career, the entry whose config is null.
        // If none matches, regist below throws.
        currentRankInfo = app.appData.rankData.rankByType[app.appData.rankData.RankType][roleInfo.config.Career].Find(info => info.config == null);
        currentRankInfo.regist(RankInfo.RANK_CHANGE, OnRankChange);
        // Draws the rank right away instead of waiting for the next rank event.
        OnRankChange(null);
    }

    void OnRankChange(object[] args)
    {
        rankTxt.text = currentRankInfo.Rank.ToString();
    }

    void OnLvRewardChange(object[] args)
    {
        bool isShow = checkLvRedPoint();
        lv_red.gameObject.SetActive(isShow);
        level_reward_ani.gameObject.SetActive(isShow);
        // Play runs even when the animation object has just been hidden.
        level_reward_ani.Play();
    }

    void OnSignRewardChange(object[] args)
    {
        // lastSignTime holds ticks. The badge shows while fewer than 7 days are signed and today
        // is not signed yet. For example, day 3 signed yesterday shows the badge and displays day
        // 4's config.
        bool today = Utils.SameDay(DateTime.Now, new DateTime(app.appData.signInfo.lastSignTime));
        sign_red.gameObject.SetActive(app.appData.signInfo.day < 7 && !today);
        int day = today ? app.appData.signInfo.day : app.appData.signInfo.day + 1;
        // Only reached when 7 days are signed and today is not: day becomes 8, so the sign buttons
        // and tips are hidden.
        if (day > 7)
        {
            sign.gameObject.SetActive(false);
            sign2.gameObject.SetActive(false);
            signTips.SetActive(false);
        }
        else
        {
            // signConfig is indexed by day, from 1 to 7 here. The literal string "null" as an icon
            // means the plain sign button is used instead of sign2.
            SignConfig signConfig = app.configData.signConfig[day];
            if (today)
            {
                sign.gameObject.SetActive(signConfig.SignedIcon == "null");
                sign2.gameObject.SetActive(signConfig.SignedIcon != "null");
                string tip = AppData.GetLangStr(signConfig.SignedTips);
                // The tip box shows only when the looked-up text differs from
                // LanguageData.noValue.
                signTips.SetActive(tip!=LanguageData.noValue);
                if(signTips.activeSelf)
                {
                    signTipsTxt.text = tip;
                }
                if (sign2.gameObject.activeSelf)
                {
                    // On this channel platform the Audit_ icon variant is loaded instead.
                    // SetNativeSize then resizes the image to the sprite.
                    if (Config.channelPlatform == ChannelPlatform.XIAOMI)
                    {
                        sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(signConfig.Audit_SignedIcon);
                    }
                    else
                    {
                        sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(signConfig.SignedIcon);
                    }
                    sign2Image.SetNativeSize();
                }
            }
            else
            {
                // When today is not signed, this uses the unsigned Icon and Tips fields of the
                // next day's config.
                sign.gameObject.SetActive(signConfig.Icon == "null");
                sign2.gameObject.SetActive(signConfig.Icon != "null");
                string tip=AppData.GetLangStr(signConfig.Tips);
                signTips.SetActive(tip != LanguageData.noValue);
                if (signTips.activeSelf)
                {
                    signTipsTxt.text = tip;
                }
                if (sign2.gameObject.activeSelf)
                {
                    if(Config.channelPlatform==ChannelPlatform.XIAOMI)
                    {
                        sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(signConfig.Audit_Icon);
                    }
                    else
                    {
                        sign2Image.sprite = app.assetSystem.LoadLobbySpriteAsset(signConfig.Icon);
                    }
                    sign2Image.SetNativeSize();
                }
            }
        }
    }

    void OnDialRewardChange(object[] args)
    {
        ItemInfo ticket = app.appData.itemData.items.Find(item => item.config.ID == 20001);
        // The badge shows when there are free spins left or at least one item with config ID 20001
        // is held. OnItemChange repeats this check, since item changes alter that count.
        dial_red.gameObject.SetActive(app.appData.userInfo.dialFree > 0 || (ticket!=null && ticket.count>0));
    }
    
    void OnShopRewardChange(object[] args)
    {
        bool isShow = checkedShopFree();
        shop_red.gameObject.SetActive(isShow);
    }

    void OnTaskChange(object[] args)
    {
        task_red.gameObject.SetActive(app.appData.taskData.HasCompletedTask());
    }

    void onNewbieEquipChange(object[] args)
    {
        // A newbieEquipTime of 0 picks the first sprite. Otherwise parity decides: 2 gives
        // "jiptaozhuang" and 3 gives "jiezhi".
        newbie.gameObject.SetActive(app.appData.userInfo.IsShowNewbieEquip());
        if(app.appData.userInfo.newbieEquipTime==0)
        {
            newbieIcon.sprite = app.assetSystem.LoadLobbySpriteAsset("xinshoutaozhuang");
        }
        else
        {
            newbieIcon.sprite = app.assetSystem.LoadLobbySpriteAsset(app.appData.userInfo.newbieEquipTime % 2 == 0 ? "jiptaozhuang":"jiezhi");
        }
    }

    void OnItemChange(object[] args)
    {
        // The hero badge shows when some slot has an owned item of its type for the role's career
        // and the slot is either empty or holds an item with lower fight than the best one. The
        // loop stops at the first such slot.
        RoleInfo roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        bool has = false;
        for(int i=0;i < roleInfo.equipInfos.Count;i++)
        {
            EquipType equipType = EquipInfo.GetTypeByPos(i);
            List<ItemInfo> items = app.appData.itemData.GetEquipByTypeAndCareer(equipType, roleInfo.config.Career);
            if(items.Count>0)
            {
                if(roleInfo.equipInfos[i].itemInfo==null)
                {
                    has = true;
                    break;
                }
                // Sorts by fight in descending order, so items[0] is the strongest. With fights
                // 10, 40 and 25, 40 comes first, and an equipped 30 turns the badge on.
                items.Sort((a, b) => {
                    return b.fight - a.fight;
                });
                if(roleInfo.equipInfos[i].itemInfo.fight<items[0].fight)
                {
                    has = true;
                    break;
                }
            }
        }
        hero_red.gameObject.SetActive(has);
        ItemInfo ticket = app.appData.itemData.items.Find(item => item.config.ID == 20001);
        dial_red.gameObject.SetActive(app.appData.userInfo.dialFree > 0 || (ticket != null && ticket.count > 0));
        // Ticket counts may have changed, so the boss label is rebuilt too.
        refreshBossTick(null);
    }
    
    void refreshBossTick(object[] obj)
    {
        // If the free boss entry was used today, the label shows the count of item ID 20006
        // through the "lobby_tick" format, or 0 when the item is absent. Otherwise it shows the
        // free entry text.
        if (Utils.SameDay(app.localStorageSystem.GetDate("boss_ticket_time"), DateTime.Now))
        {
            ItemInfo itemInfo = app.appData.itemData.items.Find(item => item.config.ID == 20006);
            BossTick.text= string.Format(AppData.GetLangStr("lobby_tick"), (itemInfo == null ? 0 : itemInfo.count));
        }
        else 
        {
            BossTick.text = AppData.GetLangStr("lobby_freeTick");
        }
    }
    private void showRoleImage() 
    {
        RoleImage.SetActive(true);
    }
    public void startGameClick()
    {
        app.appData.mergeData.isInBattleSence = true;
        // Closes guide step 10 when the player starts a game during that step.
        if (app.appData.guideData.isInStep(10))
        {
            app.appData.guideData.closeIndex = 10;
            new SaveGuideDataCmd(app);
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("23", "1");
        }
        // When Lock returns true, the battle starts right away as PvP. Otherwise the mode system
        // opens with PvP preselected.
        if(BattleModelSystem.Lock(app))
        {
            TrialAndBattle(BattleType.PvP);
        }
        else
        {
            stage.AddSystem(new BattleModelSystem(), new BattleModelData(BattleType.PvP));
        }
    }
    private void startBossGameClick()
    {        
        // The first boss entry of each calendar day is free. The date is stamped before the battle
        // starts, so later entries that day need a ticket.
        if (!Utils.SameDay(app.localStorageSystem.GetDate("boss_ticket_time"), DateTime.Now))
        {
            app.localStorageSystem.SetDate("boss_ticket_time", DateTime.Now);
            app.appData.mergeData.isInBattleSence = true;
            app.cpsSystem.EventRequest("51001", "1");
            TrialAndBattle(BattleType.Boss);
        }
        else
        {
            ItemInfo bossTicket = app.appData.itemData.GetItemByType(ItemType.Boss_Ticket);
            if (bossTicket != null && bossTicket.count > 0)
            {
                // Uses one ticket, commits the change and sends the save command before the battle
                // starts.
                bossTicket.count--;
                bossTicket.commit();
                new SaveItemInfoCmd(app).Send();
                app.appData.mergeData.isInBattleSence = true;
                app.cpsSystem.EventRequest("51001", "1");
                TrialAndBattle(BattleType.Boss);
            }
            else if (!app.adSystem.IsAdWipe() && !Utils.SameDay(DateTime.Now, app.localStorageSystem.GetDate("boss_ticket")))
            {
                stage.AddSystem(new BossTicketSystem());
            }
            else
            {
                app.tipsSystem.Show(AppData.languageData.GetString("lobby_bossTicketTip"));
            }
        }
    }

    /// <summary>
    /// A trial is offered only when IsTrial holds, a trial config exists and no guide is running.
    /// The trial system receives the battle type, so it can continue to that battle.
    /// </summary>
    private void TrialAndBattle(BattleType battleType)
    {
        if (RoleOrWeapSkinTrialSystem.IsTrial(app))
        {
            TrialConfig roleTrialConfig = RoleOrWeapSkinTrialSystem.getTrialConfig(app);
            if ((roleTrialConfig != null) && !app.appData.guideData.isGuide)
            {
                this.app.Stage.AddSystem(new RoleOrWeapSkinTrialSystem(), new RoleOrWeapSkinTrialData(roleTrialConfig, battleType));

            }
            else
            {
                EnterBattle(battleType);
            }
        }
        else
        {
            EnterBattle(battleType);
        }
    }

    public void addCoinClick()
    {
        stage.AddSystem(new BuyCoinSystem());
    }

    public void addDiamondClick()
    {
        stage.AddSystem(new BuyDiamondSystem());
    }

    public void levelRewardClick()
    {
        stage.AddSystem(new LevelRewardSystem());
    }

    public void shopClick()
    {
        stage.AddSystem(new TreasureShopSystem());
    }

    public void heroClick()
    {
        // Closes guide step 6 when the hero screen opens during that step.
        if(app.appData.guideData.isInStep(6))
        {
            app.appData.guideData.closeIndex = 6;
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("20", "1");
        }
        stage.AddSystem(new RoleAndEquipSystem(), new RoleAndEquipData(0));
    }
    
    void settingClick()
    {
        stage.AddSystem(new SettingSystem());
    }
    void moreGameClick()
    {
        app.platformSystem.OpenLeisureArea();
    }

    void extraGameClick()
    {
        // Clicks within 3 seconds of the last accepted one are ignored. Only accepted clicks
        // update the timestamp.
        if ((DateTime.Now - new DateTime(yiDaoClickTime)).TotalSeconds < 3)
        {
            return;
        }
        yiDaoClickTime = DateTime.Now.Ticks;
        // Only state 1 counts the click, reports it and starts the download. State 2 shows a tip,
        // and -1 and 0 do nothing.
        switch (app.platformSystem.getDownloadState(2))
        {
            case -1:
                break;
            case 0:
                break;
            case 1:
                app.appData.userInfo.downloadYiDaoCount += 1;
                app.cpsSystem.EventRequest("910026", "1");
                app.platformSystem.reportEvent("skip_press");
                app.platformSystem.downloadApk(2);
                break;
            case 2:
                app.tipsSystem.Show(AppData.languageData.GetString("download_execTip"));
                break;
        }
    }
    public void downLoadClick()
    {
        // With the lock at "0", this follows the same debounce and state switch as extraGameClick,
        // using id 4 and its own timestamp.
        if (downLoadLock.Equals("0"))
        {
            if ((DateTime.Now - new DateTime(shouYouClickTime)).TotalSeconds < 3)
            {
                return;
            }
            shouYouClickTime = DateTime.Now.Ticks;
            switch (app.platformSystem.getDownloadState(4))
            {
                case -1:
                    break;
                case 0:
                    break;
                case 1:
                    app.appData.userInfo.downloadShouYouCount += 1;
                    app.cpsSystem.EventRequest("910029", "1");
                    app.platformSystem.reportEvent("skip_press2");
                    app.platformSystem.downloadApk(4);
                    break;
                case 2:
                    app.tipsSystem.Show(AppData.languageData.GetString("download_execTip"));
                    break;
            }
        }
        else
        {
            stage.AddSystem(new DownloadGameSystem());
        }
    }
    void taskClick()
    {
        app.cpsSystem.EventRequest("16001", "1");
        stage.AddSystem(new TaskSystem());
    }

    public void signClick()
    {
        stage.AddSystem(new SignSystem());
    }

    public void danClick()
    {
        stage.AddSystem(new DanRewardSystem());
    }

    public void onDialBtnClick()
    {
        app.cpsSystem.EventRequest("100006", "1");
        stage.AddSystem(new DialSystem());
    }

    void OnNewbieClick()
    {
        app.cpsSystem.EventRequest(EventType.newbie_equip_show, "1");
        stage.AddSystem(new NewbieEquipSystem());
    }
    void OnWeaponSKinClick()
    {
        app.cpsSystem.EventRequest("70001", "1");
        WeapinSkinSystemData weapinSkinSystemData = new WeapinSkinSystemData();
        RoleInfo roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        // The skin screen opens on the weapon type of slot 0 of the selected role.
        weapinSkinSystemData.defaultWeaponType = roleInfo.equipInfos[0].itemInfo.config.WeaponType;
        stage.AddSystem(new WeaponSkinSystem(),weapinSkinSystemData);
    }
    void rankClick()
    {
        app.cpsSystem.EventRequest("80001", "1");
        stage.AddSystem(new RankSystem());
    }


    void IapClick()
    {
        app.cpsSystem.EventRequest("910019", "1");
        stage.AddSystem(new IAPSystem());
    }
    public void OnDrag(PointerEventData eventData)
    {
        // Returns early when the inherited system field is null, so drags do nothing before the
        // mediator is bound.
        if(system==null)
        {
            return;
        }
        UIRoleSystem sys = stage.GetBean<UIRoleSystem>();
        if (sys != null)
        {
            UIRoleData data = sys.systemData as UIRoleData;
            // Horizontal drag turns the role around Y. A delta.x of 5 subtracts 5 degrees, and
            // commit passes the new angles on to listeners.
            data.localEulerAngles = data.localEulerAngles + new Vector3(0, -eventData.delta.x, 0);
            data.commit();
        }
    }

    /// <summary>
    /// Each call removes and then re-adds OnLvRewardChange on every reward, so repeated calls leave
    /// a single listener. The result is true when any reward with an ID up to the player's level
    /// has state or state2 false, for example ID 3 at level 5 with state2 false.
    /// </summary>
    private bool checkLvRedPoint()
    {
        bool isShow = false;
        int count = app.appData.levelRewardData.list.Count;
        for (int i = 0; i < count; i++)
        {
            LevelRewardInfo levelRewardInfo = app.appData.levelRewardData.list[i];
            if (levelRewardInfo != null)
            {
                levelRewardInfo.unregist(LevelRewardInfo.STATE_CHANGE, OnLvRewardChange);
            }
            levelRewardInfo.regist(LevelRewardInfo.STATE_CHANGE, OnLvRewardChange);
            if (levelRewardInfo.ID <= app.appData.userInfo.level && isShow==false)
            {
                isShow = !levelRewardInfo.state || !levelRewardInfo.state2;
            }
        }
        return isShow;
    }

    /// <summary>
    /// Uses the same remove-then-add pattern as checkLvRedPoint. The result is true when any item
    /// bought with Free or Vedio currency has receiveStatus 0. Once true, later items still get
    /// their listener but no longer change the result.
    /// </summary>
    private bool checkedShopFree()
    {
        int count = app.appData.shopItemsData.shopItemDatas.Count;
        bool isShow = false;
        for (int i = 0; i < count; i++)
        {
            ShopItemInfo shopItemInfo = app.appData.shopItemsData.shopItemDatas[i];
            if (shopItemInfo != null)
            {
                shopItemInfo.unregist(ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
            }
            shopItemInfo.regist(ShopItemInfo.ITEM_CHANGE, OnShopRewardChange);
            if (shopItemInfo.config.Currency == CurrencyType.Free || shopItemInfo.config.Currency == CurrencyType.Vedio)
            {
                if (isShow == false)
                {
                    isShow = shopItemInfo.receiveStatus == 0;
                }
            }
        }
        return isShow;
    }

    /// <summary>
    /// Left empty; UpdateAble requires it.
    /// </summary>
    public void frameUpdate(float delta)
    {
       
    }

    public void secondUpdate()
    {
        // Convert.ToInt32 rounds the remaining seconds to the nearest whole number, so 90.6 shows
        // as 91. After RewardTime passes, the value is negative.
        var time = app.appData.rankData.RewardTime - DateTime.Now;
        rankTime.text = Utils.clockFormat(Convert.ToInt32(time.TotalSeconds),true);
    }
}
