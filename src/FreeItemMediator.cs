/*
 * Shows one daily free-reward button. SetData binds a ShopFreeInfo, picks the icon and amount from
 * its id, and listens for changes to its last reward time. Odd ids are claimed directly and even
 * ids after a rewarded video. Either way BuyFreeItemCmd grants the reward, then a coin or diamond
 * effect plays at this object's position. OnTimeChange disables the button and shows sold out
 * while the last reward time falls on today's date, and every change to that time re-runs the
 * check.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Numerics;

public class FreeItemMediator : BaseMediator
{
    public Image Icon;
    public Text Price;
    public Button BtnBuy;
    public Text ItemCount;
    public Image RedPoint;
    public GameObject Ad;

    /// <summary>
    /// Turned on by showTip; nothing in this class hides it again.
    /// </summary>
    [SerializeField] private GameObject tips;

    private ShopFreeInfo shopFreeInfo;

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
        if (shopFreeInfo != null)
        {
            shopFreeInfo.unregist(ShopFreeInfo.TIME_CHANGE, OnTimeChange);
        }
        return base.DoStop();
    }

    public void SetData(ShopFreeInfo value)
    {
        if (shopFreeInfo != null)
        {
            shopFreeInfo.unregist(ShopFreeInfo.TIME_CHANGE, OnTimeChange);
        }

        shopFreeInfo = value;

        if (shopFreeInfo != null)
        {
            shopFreeInfo.regist(ShopFreeInfo.TIME_CHANGE, OnTimeChange);
        }

        // The ad badge shows only for even ids, and only while ads are not wiped.
        Ad.SetActive((shopFreeInfo.id % 2) == 0 && !app.adSystem.IsAdWipe());
        UpdateUI();
        // Ids 1 and 2 show fixed config amounts. Id 3 shows GetGold × 5 / 10 with integer
        // division, so 25 gives 12; id 4 shows ten times GetGold. Any other id keeps the previous
        // icon and amount.
        switch (shopFreeInfo.id)
        {
            case 1:
                Icon.sprite = app.assetSystem.LoadShopAsset("diamond_shao");
                ItemCount.text = app.configData.gameConfig[45].Value.ToString();
                break;
            case 2:
                Icon.sprite = app.assetSystem.LoadShopAsset("diamond_duo");
                ItemCount.text = app.configData.gameConfig[46].Value.ToString();
                break;
            case 3:
                Icon.sprite = app.assetSystem.LoadShopAsset("jinbi_shao");
                BigInteger gold = GetGold() * 5 / 10;
                ItemCount.text = BigNumUtils.ToString(gold);
                break;
            case 4:
                Icon.sprite = app.assetSystem.LoadShopAsset("jinbi_duo");
                BigInteger largeGold = GetGold() * 10;
                ItemCount.text = BigNumUtils.ToString(largeGold);
                break;
        }
        // Must come after UpdateUI, because it may replace the price label with sold out when
        // today's reward was already taken.
        OnTimeChange();
    }

    /// <summary>
    /// Even ids get the video reward label and odd ids the free label.
    /// </summary>
    private void UpdateUI()
    {

        if ((shopFreeInfo.id % 2) == 0)
        {
            Price.text = AppData.GetLangStr("btn_getReward");
        }
        else
        {
            Price.text = AppData.GetLangStr("btn_freeGet");
        }
    }

    /// <summary>
    /// The null check stops a language change that arrives before SetData from throwing.
    /// OnTimeChange runs after UpdateUI so that a claimed item stays sold out.
    /// </summary>
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        if (shopFreeInfo == null)
        {
            return;
        }
        UpdateUI();
        OnTimeChange();
    }

    public void showTip()
    {
        tips.SetActive(true);
    }

    private void OnTimeChange(object[] args = null)
    {
        // lastRewardTime is read as DateTime ticks and compared with the local date. The button is
        // enabled exactly when the two fall on different days, and the red point mirrors that. A
        // value of 0 ticks is year 1, so an entry never claimed stays enabled.
        BtnBuy.enabled = !Utils.SameDay(new DateTime(shopFreeInfo.lastRewardTime), DateTime.Now);
        RedPoint.gameObject.SetActive(BtnBuy.enabled);
        if (!BtnBuy.enabled)
        {
            Price.text = AppData.GetLangStr("soldOut");
            Ad.SetActive(false);
        }
    }

    private void OnBuyClick()
    {
        // The same-day check is repeated here, so a click does nothing once today's reward has
        // been claimed.
        if (!Utils.SameDay(new DateTime(shopFreeInfo.lastRewardTime), DateTime.Now))
        {
            if ((shopFreeInfo.id % 2) == 0)
            {
                // For even ids, the command is sent only if the video finished (isOver). The event
                // id is 12210 plus the item id.
                app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) =>
                {
                    if (isOver)
                    {
                        new BuyFreeItemCmd(app)
                                                   .Send(shopFreeInfo)
                                                   .Then(result =>
                                                   {
                                                       app.cpsSystem.EventRequest((12210+shopFreeInfo.id).ToString());
                                                       // Id 2 plays the diamond effect, and other even ids
                                                       // play the coin effect.
                                                       if (shopFreeInfo.id == 2)
                                                       {
                                                           app.appData.userInfo.ShowDiamondEffect(this.transform.position);
                                                           app.appData.userInfo.commit();
                                                       }
                                                       else
                                                       {
                                                           app.appData.userInfo.ShowCoinEffect(this.transform.position);
                                                           app.appData.userInfo.commit();
                                                       }
                                                   });
                    }

                });
            }
            else
            {
                new BuyFreeItemCmd(app)
                .Send(shopFreeInfo)
                .Then(result =>
                {
                    // Direct path for odd ids, with an event id of 1221 plus the item id. Id 1
                    // plays the diamond effect, and other odd ids play the coin effect.
                    app.cpsSystem.EventRequest((1221+shopFreeInfo.id).ToString());
                    if (shopFreeInfo.id == 1)
                    {
                        app.appData.userInfo.ShowDiamondEffect(this.transform.position);
                        app.appData.userInfo.commit();
                    }
                    else
                    {
                        app.appData.userInfo.ShowCoinEffect(this.transform.position);
                        app.appData.userInfo.commit();
                    }
                });
            }
        }

    }

    /// <summary>
    /// Takes MergeLevel minus 2, clamped to at least 1, and uses it to pick item 10000 plus that
    /// value. It then computes (current price × (100 − MergeLevel) × 2 + 1000) / 100 with integer
    /// division. Example: at MergeLevel 10, item 10008 with price 500 gives (500 × 90 × 2 + 1000) /
    /// 100 = 910.
    /// </summary>
    private BigInteger GetGold()
    {
        int mergeLevel = app.appData.mergeData.MergeLevel - 2;
        mergeLevel = mergeLevel >= 1 ? mergeLevel : 1;
        ItemConfig itemConfig = app.configData.itemConfig[10000 + mergeLevel];
        return ((app.appData.mergeData.GetCurrentPrice(itemConfig.ID, itemConfig.Gold) * (100 - app.appData.mergeData.MergeLevel) * 2) + 1000) / 100;
    }
}
