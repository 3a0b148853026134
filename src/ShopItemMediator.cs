/*
 * Renders one shop item slot and handles its purchase. SetData moves the ITEM_CHANGE subscription
 * to the given ShopItemInfo and redraws. OnItemChange sets the price area from the slot's currency
 * or its sold-out state, then the name, icon, quality frame and level from the item table.
 * OnBuyClick first closes the ad-purchase guide step if it is active, then ignores claimed slots.
 * Otherwise it buys through BuyShopItemCmd with diamonds, after a finished rewarded video, or for
 * free, and opens a RewardSystem with the result.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ShopItemMediator : BaseMediator
{
    public Image Icon;
    public Image Quality;
    public Image QualityName;
    public Text Price;
    public Image Diamond;
    public Image Ad;
    public Button BtnBuy;
    public Text ItemName;
    public Image RedPoint;
    [SerializeField] private Text lvTxt;

    private ShopItemInfo shopItemInfo;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnBuy, OnBuyClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        if (shopItemInfo != null)
        {
            shopItemInfo.unregist(ShopItemInfo.ITEM_CHANGE, OnItemChange);
        }
        return base.DoStop();
    }

    public void SetData(ShopItemInfo value)
    {
        // Both currency badges start hidden, because OnItemChange turns on only the one it needs.
        Diamond.gameObject.SetActive(false);
        Ad.gameObject.SetActive(false);
        if (shopItemInfo != null)
        {
            shopItemInfo.unregist(ShopItemInfo.ITEM_CHANGE, OnItemChange);
        }

        shopItemInfo = value;

        if (shopItemInfo != null)
        {
            shopItemInfo.regist(ShopItemInfo.ITEM_CHANGE, OnItemChange);
        }

        OnItemChange();
    }

    private void OnItemChange(object[] args = null)
    {
        // receiveStatus 1 shows sold out and hides the badges and red point; any other value shows
        // the price for the currency.
        if (shopItemInfo.receiveStatus == 1)
        {
            Price.text = AppData.GetLangStr("soldOut");
            RedPoint.gameObject.SetActive(false);
            Diamond.gameObject.SetActive(false);
            Ad.gameObject.SetActive(false);
        }
        else
        {
            switch (shopItemInfo.config.Currency)
            {
                // Coin prices also show the Diamond badge with the plain config price.
                case CurrencyType.Coin:
                    Diamond.gameObject.SetActive(true);
                    Price.text = shopItemInfo.config.Price.ToString();
                    RedPoint.gameObject.SetActive(false);
                    break;
                case CurrencyType.Diamond:
                    Diamond.gameObject.SetActive(true);
                    Price.text = shopItemInfo.config.Price.ToString();
                    RedPoint.gameObject.SetActive(false);
                    break;
                case CurrencyType.Free:
                    Price.text = AppData.GetLangStr("btn_freeGet");
                    //标红色
                    RedPoint.gameObject.SetActive(true);
                    break;
                case CurrencyType.Vedio:
                    Ad.gameObject.SetActive(!app.adSystem.IsAdWipe());
                    Price.text = AppData.GetLangStr("btn_getReward");
                    RedPoint.gameObject.SetActive(true);
                    break;
            }
        }

        ItemConfig config = app.configData.itemConfig[shopItemInfo.itemId];
        ItemName.text = ItemInfo.GetItemNameByQuality(AppData.GetLangStr(config.Name), shopItemInfo.quality);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        Quality.sprite = app.assetSystem.LoadItemQualityBgAsset(shopItemInfo.quality);
        // The quality sprite is loaded for any positive quality, but the badge is visible only
        // above 1, so quality 1 loads a sprite that stays hidden.
        if (shopItemInfo.quality > 0)
        {
            QualityName.sprite = app.assetSystem.LoadItemQualityAsset(shopItemInfo.quality);
        }
        QualityName.gameObject.SetActive(shopItemInfo.quality > 1);
        // A level of 0 or less clears the text; otherwise the level is formatted into the
        // localized "lv" string.
        if (shopItemInfo.level > 0)
        {
            lvTxt.text = string.Format(AppData.GetLangStr("lv"), shopItemInfo.level);
        }
        else
        {
            lvTxt.text = "";
        }
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        if (shopItemInfo == null)
        {
            return;
        }
        OnItemChange();
    }

    private void OnBuyClick()
    {
        // The guide step is closed before the sold-out check, so even a click on a claimed slot
        // ends it.
        if (app.appData.guideData.isInStep((int)GuideStep.BuyAD))
        {
            app.appData.guideData.closeIndex = (int)GuideStep.BuyAD;
            app.appData.guideData.commit();
            new SaveGuideDataCmd(app).Send();
        }

        if (shopItemInfo.receiveStatus == 1)
        {
            return;
        }

        switch (shopItemInfo.config.Currency)
        {
            case CurrencyType.Diamond:
                // With too few diamonds, the diamond shop opens and no command is sent.
                if (app.appData.userInfo.diamonds < shopItemInfo.config.Price)
                {
                    stage.AddSystem(new BuyDiamondSystem());
                    return;
                }
                new BuyShopItemCmd(app)
                    .Send(shopItemInfo)
                    .Then(rewardData =>
                    {
                        if (rewardData != null)
                        {
                            // Position 2 reports event 12106, and every other position reports
                            // 12108.
                            int eventId = shopItemInfo.config.Pos == 2 ? 12106 : 12108;
                            app.cpsSystem.EventRequest(eventId.ToString());
                            stage.AddSystem(new RewardSystem((RewardData)rewardData));
                        }
                    });
                break;
            case CurrencyType.Vedio:
                // The purchase runs only if the video was watched to the end.
                app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
                {
                    if (isOver)
                    {
                        app.cpsSystem.EventRequest("12109");
                        new BuyShopItemCmd(app)
                        .Send(shopItemInfo)
                        .Then(rewardData =>
                        {
                            app.cpsSystem.EventRequest("12107");
                            stage.AddSystem(new RewardSystem((RewardData)rewardData));
                        });
                    }
                });
                break;
            case CurrencyType.Free:
                new BuyShopItemCmd(app)
                    .Send(shopItemInfo)
                    .Then(rewardData =>
                    {
                        if (rewardData != null)
                        {
                            app.cpsSystem.EventRequest("12105");
                            stage.AddSystem(new RewardSystem((RewardData)rewardData));
                        }
                    });
                break;
        }
    }
}
