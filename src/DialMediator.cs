/*
 * Runs the lucky-wheel screen. DoInit registers buttons, sets the play button from how the user
 * can spin (free count, ticket item 20001, or ad) and fills the slots. A click uses one spin
 * source and calls doLottery. doLottery picks a config by weight, spins the pointer to its slot,
 * builds the reward list, saves user data and shows a RewardSystem four seconds later. Buttons
 * stay off from the spin until showReward, which also refreshes the view.
 */
using System.Collections.Generic;
using RSG;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialMediator : BaseMediator
{
    /// <summary>
    /// Base target angle: -1800 degrees is five full turns, to which the slot angle and jitter are
    /// added.
    /// </summary>
    static int rotateCount = -1800;


    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private Button closeBtn;
    [SerializeField]
    private Text lottyCount;
    [SerializeField]
    private Button tryAgainBtn;
    [SerializeField]
    private GameObject dialRewards;
    [SerializeField]
    private GameObject rollPointer;
    [SerializeField]
    private DialItemMetiator[] slots;
    [SerializeField]
    private CurrencyViewMediator currenctMediator;

    // UI
    [SerializeField]
    private Image adImg;
    [SerializeField]
    private Text playTxt;
    [SerializeField]
    private Image redPoint;
    [SerializeField]
    private GameObject rate;

    static string FREECOUNT_STRING = "今日免费次数：";
    /// <summary>
    /// Pointer angle per slot, indexed by config ID minus one; six slots 60 degrees apart.
    /// </summary>
    int[] angles = new int[] { 0, -60, -120, -180, -240, -300 };

    /// <summary>
    /// Reused across spins; filled when the save completes and read by showReward.
    /// </summary>
    RewardData rewardData = new RewardData();

    Dictionary<LotteryConfig, int> rotateConfigs;

    bool isCompleted = false;

    public override IPromise DoInit()
    {
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        app.touchSystem.Regist(closeBtn, OnCloseBtnClick);
        app.touchSystem.Regist(tryAgainBtn, OnTryAgainBtnClick);
        UpdateView();
        initView();
        this.system.AddMediator(this.currenctMediator);
        return base.DoInit();
    }

    void initView()
    {
        rotateConfigs = new Dictionary<LotteryConfig, int>();
        foreach (KeyValuePair<int, LotteryConfig> p in app.configData.lotteryConfigs)
        {
            rotateConfigs.Add(p.Value, p.Value.Weight);
        }

        var len = slots.Length;
        for (int i = 0; i < len; i++)
        {
            system.AddMediator(slots[i]);
            // Slot i shows the config keyed i + 1, so keys must run from 1 up to the slot count.
            LotteryConfig lotteryConfig = app.configData.lotteryConfigs[i + 1];
            slots[i].setData(lotteryConfig);
        }
    }

    void UpdateView()
    {
        ItemInfo itemInfo = app.appData.itemData.items.Find((item) => { return item.config.ID == 20001; });

        rate.SetActive(false);
        // Same order as OnTryAgainBtnClick: free spins first, then tickets, then the ad path with
        // its rate display.
        if (app.appData.userInfo.dialFree > 0)
        {
            redPoint.gameObject.SetActive(true);
            adImg.gameObject.SetActive(false);
            playTxt.text = AppData.GetLangStr("Dial_freeDraw");
            lottyCount.text = "";
        }
        else if (itemInfo != null && itemInfo.count > 0)
        {
            lottyCount.text = string.Format(AppData.GetLangStr("Dial_residue"), itemInfo.count);
            adImg.sprite = app.assetSystem.LoadDialSpriteAsset("zhuanpan_quan");
            adImg.SetNativeSize();
            adImg.gameObject.SetActive(true);
            playTxt.text = AppData.GetLangStr("Dial_drawTick");
        }
        else
        {
            rate.SetActive(true);
            redPoint.gameObject.SetActive(false);

            adImg.sprite = app.assetSystem.LoadDialSpriteAsset("dial_ad");
            adImg.SetNativeSize();
            adImg.gameObject.SetActive(!app.adSystem.IsAdWipe());
            playTxt.text = AppData.GetLangStr("Dial_again");
            lottyCount.text = "";
        }
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        UpdateView();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public void OnTryAgainBtnClick()
    {
        ItemInfo itemInfo = app.appData.itemData.items.Find((item) => { return item.config.ID == 20001; });
        if (app.appData.userInfo.dialFree > 0)
        {
            app.cpsSystem.EventRequest("100007", "1");

            // The free count is only lowered in memory here; the SaveUserInfoCmd inside doLottery
            // persists it.
            app.appData.userInfo.dialFree--;
            doLottery();
        }
        else if (itemInfo != null && itemInfo.count > 0)
        {
            app.cpsSystem.EventRequest("100002", "1");
            doLottery();

            // The ticket is deducted after the spin starts; item data is committed once the item
            // save completes.
            itemInfo.count--;

            itemInfo.commit();
            app.appData.itemData.ItemChange();
            new SaveItemInfoCmd(app).Send().Then((v) =>
            {
                app.appData.itemData.commit();
            });
        }
        else
        {
            int proportion = app.configData.gameConfig[55].Value;
            // The first ad-path attempt, or a roll at or below gameConfig[55].Value, grants the
            // spin without an ad; with a value of 30, a roll of 25 spins at once.
            if (app.localStorageSystem.GetInt("firstAdDial", 0) == 0 || Utils.CountRoundRandom(0, 100) <= proportion)
            {
                app.cpsSystem.EventRequest("100029", "1");
                app.tipsSystem.Show(AppData.languageData.GetString("ad_dispenseTip"));
                doLottery();
            }
            else
            {
                GameConfig config = app.configData.gameConfig[85];
                // Refuses only when watched videos reach gameConfig[85].Value and IsAdWipe is
                // true; this return also skips setting firstAdDial.
                if (app.appData.userInfo.VedioDialMax >= config.Value && app.adSystem.IsAdWipe())
                {
                    app.tipsSystem.Show(AppData.GetLangStr("Dial_noCount"));
                    return;
                }

                app.cpsSystem.EventRequest("100028", "1");
                // The spin runs only if the callback reports the ad was watched to the end
                // (isOver), after the watched-video count is raised.
                app.adSystem.PlayRewardedVideoAd(AdVideoScene.ROULETTE_FREE_CHANCE_FROM_UNLOCK_OR_VIDEO, (isOver, adType) =>
                {
                    if (isOver)
                    {
                        app.appData.userInfo.VedioDialMax++;
                        app.cpsSystem.EventRequest("100008", "1");
                        doLottery();
                    }
                });
            }

            app.localStorageSystem.SetInt("firstAdDial", 1);
        }
    }

    void doLottery()
    {
        app.cpsSystem.EventRequest("100001", "1");
        setBtnState(false);
        // Weighted pick of a config; its ID selects the slot angle.
        LotteryConfig rotateConfig = Utils.CalcWeightSection(rotateConfigs);
        var angle = angles[rotateConfig.ID - 1];


        var downAngle = angle - 25;
        var upAngle = angle + 25;
        // Integer Random.Range excludes the maximum, so for slot 3 (angle -120) the jitter is -145
        // to -96 and the final z lies between -1945 and -1896.
        var rnd = UnityEngine.Random.Range(downAngle, upAngle);
        // FastBeyond360 makes the 3-second tween travel the full turns instead of the shortest
        // path.
        this.rollPointer.transform.DORotate(new Vector3(0, 0, rotateCount + rnd),
                3, RotateMode.FastBeyond360);

        RewardInfo info = new RewardInfo();
        info.ItemId = rotateConfig.ItemId;
        info.Count = rotateConfig.ItemNum;

        List<RewardInfo> result = new List<RewardInfo>();
        ItemConfig itemConfig;
        app.configData.itemConfig.TryGetValue(rotateConfig.ItemId, out itemConfig);
        var rewardType = 0;
        var boxType = 0;
        // A chest rolls one item per Param box id, each from box configs whose LevelRange is empty
        // or holds the user's level; a rolled ItemId of 0 adds nothing, so the list can be shorter
        // than Param.
        if (itemConfig != null && itemConfig.Type == ItemType.Chest)
        {
            rewardType = 1;
            // The chest's Icon string must parse as an integer; it is stored as boxType for the
            // reward.
            boxType = int.Parse(itemConfig.Icon);
            for (var i = 0; i < itemConfig.Param.Count; i++)
            {
                info = new RewardInfo();
                BoxConfig boxConfig = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[i]].FindAll(box => box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
                if (boxConfig.ItemId != 0)
                {
                    info.ItemId = boxConfig.ItemId;
                    info.Count = boxConfig.ItemNum;
                    info.Level = boxConfig.Level;
                    info.Quality = boxConfig.Quality;
                    result.Add(info);
                }
            }
        }
        else
        {
            result.Add(info);
        }
        new SaveUserInfoCmd(app).Send().Then((v) =>
        {
            rewardData.getType = rewardType;
            rewardData.rewardList = result;
            rewardData.boxType = boxType;
            // The 4-second delay outlasts the 3-second spin; the reward data is filled only after
            // the save completes.
            Invoke("showReward", 4);
        });

    }

    void showReward()
    {
        stage.AddSystem(new RewardSystem(rewardData));
        setBtnState(true);
        UpdateView();

        isCompleted = true;
    }

    private void setBtnState(bool isEnable)
    {

        tryAgainBtn.enabled = isEnable;
        closeBtn.enabled = isEnable;
    }

    public void OnCloseBtnClick()
    {
        stage.RemoveBean(system);
    }

    public override IPromise DoStop()
    {
        // Cancels a pending showReward so it cannot run after the object is destroyed.
        CancelInvoke();
        Destroy(this.gameObject);
        return base.DoStop();
    }
}
