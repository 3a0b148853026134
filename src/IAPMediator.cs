/*
 * Runs the shop panel: DoInit pairs each serialized item mediator with the product id at the same
 * index, hooks the close, ad and custom-amount buttons, and listens for today's ad count. Watching
 * a rewarded ad raises both ad counters, which redraws the daily counter here and every item's
 * progress bar, then saves. Stopping unregisters the listener and destroys the panel object.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System.Collections.Generic;

public class IAPMediator : BaseMediator
{
    //商品集合
    [SerializeField]
    private List<IAPItemMediator> items;

    [SerializeField]
    private Button Btn5;
    [SerializeField]
    private InputField input;
    [SerializeField]
    private Button BtnClose;
    [SerializeField]
    private Button BtnLeave;
    [SerializeField]
    private Button BtnAd;
    [SerializeField]
    private Text TotalAd;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(Btn5, Btn5Click);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        app.touchSystem.Regist(BtnLeave, BtnCloseClick);
        app.touchSystem.Regist(BtnAd, OnAdClick);
        app.appData.iapData.regist(IapData.TODAY_AD_CHANGE, OnTodayAdChange);
        input.onValueChanged.AddListener(OnInputFieldValueChang);
        //初始化商品页
        for (int i = 0; i < app.appData.iapData.productsList.Count; i++)
        {
            // items must hold at least as many entries as productsList; each mediator is added
            // before its product is set.
            system.AddMediator(items[i]);
            items[i].product = app.appData.iapData.productsList[i];
        }
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.platformSystem.CpsReport("910001");
        OnTodayAdChange();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.iapData.unregist(IapData.TODAY_AD_CHANGE, OnTodayAdChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnAdClick()
    {
        // The daily cap comes from game config; at or over it a tip is shown and no ad plays.
        if (app.appData.iapData.todayAdCount >= app.configData.gameConfig[89].Value)
        {
            app.tipsSystem.Show("今日次数已达上限");
            return;
        }
        app.adSystem.PlayRewardedVideoAd(0,(isOver, type) =>
        {
            if (isOver)
            {
                app.platformSystem.CpsReport("910040");
                // Only a completed ad counts; each setter raises its change event before commit
                // and the save.
                app.appData.iapData.todayAdCount += 1;
                app.appData.iapData.totalAdCount += 1;
                app.appData.iapData.commit();
                new SaveIapCmd(app).Send();
            }
        });
    }

    private void OnTodayAdChange(params object[] list)
    {
        TotalAd.text = string.Format(AppData.GetLangStr("iap_AdCount"), app.appData.iapData.todayAdCount, app.configData.gameConfig[89].Value);
    }

    /// <summary>
    /// Clears the field when its whole text is "0", so a zero cannot be entered as the first
    /// character.
    /// </summary>
    private void OnInputFieldValueChang(string inputInfo)
    {
        if(inputInfo == "0")
        {
            input.text = "";
        }
    }

    /// <summary>
    /// Buys product_5 with the typed text as the second argument, where item buys pass an int
    /// price; empty text only shows a tip. On success only events and a tip follow, no goods are
    /// granted here.
    /// </summary>
    private void Btn5Click()
    {
        if (string.IsNullOrEmpty(input.text))
        {
            app.tipsSystem.Show(AppData.languageData.GetString("iap_inputTip"));
            return;
        }
        app.cpsSystem.EventRequest("910012","1");
        new BuyProductCmd(app).Send("product_5",input.text).Then(v => {
            if (v.ToString() == "1")
            {
                app.cpsSystem.EventRequest("910017","1");
                app.platformSystem.reportEvent("charge_5");
                app.platformSystem.reportEvent("charge_anyone");
                app.tipsSystem.Show(AppData.languageData.GetString("iap_successTip"));
            }
            else
            {
                app.tipsSystem.Show(AppData.languageData.GetString("iap_errorTip"));
            }
        });
    }

    private void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }
}
