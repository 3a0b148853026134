/*
 * Drives the view for one shop chest slot. SetData binds a ShopBoxInfo, and changes to that info,
 * to the shared box refresh time or to the language redraw the name, icon, price and the help and
 * description panels. DoInit hooks the three buttons and the time event, DoStart joins the update
 * loop, and DoStop removes the subscriptions. The handlers read shopBoxInfo, so SetData must run
 * first. Buying either spends diamonds through BuyShopBoxCmd, at a price that grows with past
 * purchases, or plays a rewarded video and then runs the same command; the result opens a
 * RewardSystem.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChestItemMediator : BaseMediator, UpdateAble
{
    public Image Icon;
    public Text ItemName;
    public GameObject Ad;
    public GameObject Diamond;
    public Text Price;

    public Button BtnDesc;
    public GameObject Desc;
    public Text DescTxt;
    public GameObject DescTxt1;
    public GameObject DescTxt2;
    public Button BtnHelp;
    public GameObject Help;
    public GameObject HelpTxt1;
    public GameObject HelpTxt2;
    public Button BtnBuy;

    /// <summary>
    /// The slot currently shown. The handlers read its config without a null check, so they rely on
    /// SetData having supplied a non-null value.
    /// </summary>
    private ShopBoxInfo shopBoxInfo;

    public override IPromise DoInit()
    {
        // Removed again in DoStop, so a box timer refresh redraws this slot until the mediator
        // stops.
        app.appData.shopBoxesData.regist(ShopBoxesData.TIME_CHANGE, OnWoodTimeChange);
        app.touchSystem.Regist(BtnBuy, OnBuyClick);
        app.touchSystem.Regist(BtnHelp, OnHelpClick);
        app.touchSystem.Regist(BtnDesc, OnDescClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (shopBoxInfo != null)
        {
            shopBoxInfo.unregist(ShopBoxInfo.ITEM_CHANGE, OnItemChange);
        }
        app.updateSystem.unregist(this);
        app.appData.shopBoxesData.unregist(ShopBoxesData.TIME_CHANGE, OnWoodTimeChange);
        return base.DoStop();
    }

    /// <summary>
    /// Moves the ITEM_CHANGE subscription from the old info to the new one, so a replaced slot can
    /// no longer redraw this view. It then redraws at once, because assigning the field raises no
    /// event. The value must be non-null, because the final redraw reads its config.
    /// </summary>
    public void SetData(ShopBoxInfo value)
    {
        if (shopBoxInfo != null)
        {
            shopBoxInfo.unregist(ShopBoxInfo.ITEM_CHANGE, OnItemChange);
        }

        shopBoxInfo = value;

        if (shopBoxInfo != null)
        {
            shopBoxInfo.regist(ShopBoxInfo.ITEM_CHANGE, OnItemChange);
        }
        OnItemChange();
    }

    /// <summary>
    /// If the item table has no entry for the slot's ItemID, this logs and returns, leaving the
    /// previous name, icon and panels on screen.
    /// </summary>
    private void OnItemChange(object[] args = null)
    {
        if (!app.configData.itemConfig.ContainsKey(shopBoxInfo.config.ItemID))
        {
            AppLog.Log("物品表找不到id: " + shopBoxInfo.config.ItemID);
            return;
        }
        ItemConfig config = app.configData.itemConfig[shopBoxInfo.config.ItemID];
        ItemName.text = AppData.GetLangStr(config.Name);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);

        // All four overlays start hidden, so UpdateUI and showDescTxt only need to turn on the
        // ones that apply.
        Desc.SetActive(false);
        Help.SetActive(false);
        Ad.SetActive(false);
        Diamond.SetActive(false);

        // Position 4 shows the first help text and position 5 the second; any other position shows
        // neither.
        HelpTxt1.SetActive(shopBoxInfo.config.Pos == 4);
        HelpTxt2.SetActive(shopBoxInfo.config.Pos == 5);

        UpdateUI();
        showDescTxt();
    }

    /// <summary>
    /// For diamonds, the price is the config price times one more than this position's purchase
    /// count in boxBuyRecord; a missing entry leaves the count at 0. For example, price 50 bought
    /// twice shows 150. For Vedio, it shows the reward label and shows the ad badge unless ads are
    /// wiped. Other currencies leave Price unchanged.
    /// </summary>
    private void UpdateUI()
    {
        int buyCount = 0;
        app.appData.shopBoxesData.boxBuyRecord.TryGetValue(shopBoxInfo.config.Pos, out buyCount);
        switch (shopBoxInfo.config.Currency)
        {
            case CurrencyType.Diamond:
                Diamond.SetActive(true);
                Price.text = (shopBoxInfo.config.Price * (buyCount + 1)).ToString();
                break;
            case CurrencyType.Vedio:
                Ad.SetActive(!app.adSystem.IsAdWipe());
                Price.text = AppData.GetLangStr("btn_getReward");
                break;
        }
    }

    /// <summary>
    /// Redraws the price area so the localized reward label follows the new language.
    /// </summary>
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        UpdateUI();
    }

    /// <summary>
    /// A box timer refresh can replace the slot's config, so the whole view is redrawn.
    /// </summary>
    private void OnWoodTimeChange(object[] args)
    {
        OnItemChange();
        secondUpdate();
    }

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {
    }

    /// <summary>
    /// Position 4 is bought with diamonds. If the user holds at least price × (purchases + 1),
    /// BuyShopBoxCmd runs, and a non-null result sends an event and opens the reward; otherwise the
    /// diamond shop opens. Every other position goes through a rewarded video.
    /// </summary>
    private void OnBuyClick()
    {
        if (shopBoxInfo.config.Pos == 4)
        {
            int buyCount = 0;
            app.appData.shopBoxesData.boxBuyRecord.TryGetValue(shopBoxInfo.config.Pos, out buyCount);
            if (app.appData.userInfo.diamonds >= shopBoxInfo.config.Price * (buyCount + 1))
            {
                new BuyShopBoxCmd(app)
                .Send(shopBoxInfo)
                .Then(v => {
                    if (v != null)
                    {
                        app.cpsSystem.EventRequest("12201");
                        stage.AddSystem(new RewardSystem((RewardData)v));
                    }
                });
                return;
            }
            else
            {
                stage.AddSystem(new BuyDiamondSystem());
                return;
            }
        }
        // The video is refused with a tip only when VedioChestMax has reached gameConfig[86].Value
        // and IsAdWipe is also true; if either condition is false, the video plays.
        GameConfig shopVedioChestMaxConfig = app.configData.gameConfig[86];

        if (app.appData.userInfo.VedioChestMax >= shopVedioChestMaxConfig.Value && app.adSystem.IsAdWipe())
        {
            app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
            return;
        }
        app.cpsSystem.EventRequest("12202");
        app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
        {
            // Only a video watched to the end increments and saves the counter, then runs the
            // purchase. The description is refreshed right away, without waiting for the command's
            // promise.
            if (isOver)
            {
                app.appData.userInfo.VedioChestMax++;
                new SaveUserInfoCmd(app).Send();
                app.cpsSystem.EventRequest("12203");
                new BuyShopBoxCmd(app)
                .Send(shopBoxInfo)
                .Then(v =>
                {
                    stage.AddSystem(new RewardSystem((RewardData)v));
                });
                showDescTxt();
            }
        });
    }

    /// <summary>
    /// Position 4 has no description. For other positions, a ShopBox2AwardCount above 1 shows
    /// DescTxt1 with that number (for example 3 shows "3"), and a count of 1 or less shows DescTxt2
    /// with an empty number.
    /// </summary>
    private void showDescTxt()
    {
        if (shopBoxInfo.config.Pos == 4)
        {
            return;
        }

        Desc.SetActive(true);
        string count;
        if (app.appData.shopBoxesData.ShopBox2AwardCount <= 1)
        {
            DescTxt1.SetActive(false);
            DescTxt2.SetActive(true);
            count = "";
        }
        else
        {
            DescTxt1.SetActive(true);
            DescTxt2.SetActive(false);
            count = app.appData.shopBoxesData.ShopBox2AwardCount.ToString();
        }
        DescTxt.text = count;

    }

    /// <summary>
    /// Toggles the help panel; every OnItemChange redraw hides it again.
    /// </summary>
    private void OnHelpClick()
    {
        Help.SetActive(!Help.activeSelf);
    }
    /// <summary>
    /// Ignored at position 4. Elsewhere it toggles the description panel and refreshes the text
    /// only when the panel opens.
    /// </summary>
    private void OnDescClick()
    {
        if (shopBoxInfo.config.Pos == 4)
        {
            return;
        }
        Desc.SetActive(!Desc.activeSelf);
        if (Desc.activeSelf)
        {
            showDescTxt();
        }
    }
}
