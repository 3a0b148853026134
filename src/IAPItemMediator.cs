/*
 * Drives one shop entry: it binds to a ProductInfo when product is assigned, shows a bar of
 * watched ads toward that product's free claim, and toggles the buy and ad-claim buttons and the
 * three content/received panels from the product's flags. Assigning product registers the state
 * listener and draws the first state; DoStop removes that listener and the ad-count one, so
 * product must be set before the mediator stops. Buying runs BuyProductCmd then IAPProductCmd, the
 * ad claim runs RewardProductCmd then IAPProductCmd, and only a RewardData result opens a
 * RewardSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class IAPItemMediator : BaseMediator
{
    [SerializeField]
    private Button Btn;
    [SerializeField]
    private Button BtnAdReward;
    [SerializeField]
    private GameObject Content;
    [SerializeField]
    private GameObject IapReceived;
    [SerializeField]
    private GameObject AdReceived;
    [SerializeField]
    private Image progress;
    [SerializeField]
    private Text progressTxt;

    //商品数据
    private ProductInfo productInfo;
    private string _product;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(Btn, BtnClick);
        app.touchSystem.Regist(BtnAdReward, BtnAdClick);
        // The handler reads productInfo, so product must be assigned before a total ad count
        // change arrives.
        app.appData.iapData.regist(IapData.TOTAL_AD_CHANGE, onADCountChange);
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        productInfo.unregist(ProductInfo.STATE_CHANGE, OnProductStateChange);
        app.appData.iapData.unregist(IapData.TOTAL_AD_CHANGE, onADCountChange);
        return base.DoStop();
    }

    /// <summary>
    /// Clamps progress to 1 and prints it as a percentage, e.g. 0.78 shows "78.00%". While neither
    /// claim flag is set, the ad-claim button shows only when the clamped progress equals 1.
    /// </summary>
    private void onADCountChange(params object[] args)
    {
        var progress = GetProgress();
        progress = progress > 1 ? 1 : progress;
        this.progress.fillAmount = progress;
        progressTxt.text = (progress*100).ToString("#0.00")+"%";
        if (!productInfo.isAdReward && !productInfo.isIapRewarded)
        {
            if (progress == 1)
            {
                BtnAdReward.gameObject.SetActive(true);
            }
            else
            {
                BtnAdReward.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Piecewise-linear progress: each full segment between consecutive steps adds its ad span
    /// times that segment's rate, and the segment holding totalAdCount adds only the part reached.
    /// For product_1 with 60 ads: 25*0.02 = 0.5, plus 25*0.01 = 0.25, plus (60-50)*0.003 = 0.03,
    /// giving 0.78. steps must be ascending and pros at least as long.
    /// </summary>
    private float GetProgressByStep(int[] steps, float[] pros)
    {
        if (app.appData.iapData.totalAdCount == 0)
        {
            return 0;
        }
        // At or past the last step the bar is full even where the rates sum to slightly under 1.
        if (app.appData.iapData.totalAdCount >= steps[steps.Length-1])
        {
            return 1;
        }
        var value = 0f;
        for(var i = 0; i < steps.Length; i++)
        {
            if(app.appData.iapData.totalAdCount <= steps[i])
            {
                if (i == 0)
                {
                    value += app.appData.iapData.totalAdCount * pros[i];
                    break;
                }
                value += (app.appData.iapData.totalAdCount-steps[i-1])*pros[i];
                break;
            }
            else
            {
                if (i == 0)
                {
                    value += (steps[i] - 0f) * pros[i];
                }
                else
                {
                    value += (steps[i] - steps[i-1])*pros[i];
                }
            }
        }
        return value;
    }

    /// <summary>
    /// product_4 is linear at 0.04 per ad, so 25 ads reach 1 and more overshoot until the caller
    /// clamps; the others use step tables whose full segments sum to about 1. Unknown ids count as
    /// full.
    /// </summary>
    private float GetProgress()
    {
        switch (productInfo.productId)
        {
            case "product_4":
                return app.appData.iapData.totalAdCount * 0.04f;
            case "product_1":
                return GetProgressByStep(new[] { 25, 50, 100, 150 }, new[] { 0.02f, 0.01f, 0.003f, 0.002f });
            case "product_3":
                return GetProgressByStep(new[] { 25, 50, 100, 150, 250, 450,750 }, new[] { 0.008f, 0.004f, 0.002f, 0.002f, 0.002f, 0.001f, 0.0003f });
            case "product_6":
                return GetProgressByStep(new[] { 25, 50, 100, 150, 250, 450,750,950 }, new[] { 0.008f, 0.006f, 0.003f, 0.002f, 0.001f, 0.0005f, 0.0005f, 0.0003f });
            case "product_2":
                return GetProgressByStep(new[] { 25, 50, 100, 150, 250, 450, 750,950, 1150, 1450 }, new[] { 0.0052f, 0.0032f, 0.0016f, 0.0016f, 0.0008f, 0.0005f, 0.0005f , 0.0005f, 0.0005f, 0.0003f });
        }
        return 1;
    }

    /// <summary>
    /// Ad count needed per product, read from game config; it feeds only the button check in
    /// OnProductStateChange, and unknown ids give 1.
    /// </summary>
    private float GetTotalCountByProduct()
    {
        switch (productInfo.productId)
        {
            case "product_3":
                return app.configData.gameConfig[94].Value;
            case "product_4":
                return app.configData.gameConfig[90].Value;
            case "product_2":
                return app.configData.gameConfig[93].Value;
            case "product_1":
                return app.configData.gameConfig[91].Value;
            case "product_6":
                return app.configData.gameConfig[92].Value;
        }
        return 1;
    }

    /// <summary>
    /// Setting the id binds productInfo and registers its state listener; the id must already be in
    /// iapData.products, since GetProductByProductId returns null otherwise.
    /// </summary>
    public string product 
    {
        get { return _product; }
        set { 
            _product = value;
            //初始化数据
            productInfo = app.appData.iapData.GetProductByProductId(product);
            productInfo.regist(ProductInfo.STATE_CHANGE, OnProductStateChange);
            // Both handlers run once so panels and bar match the data before any event arrives.
            OnProductStateChange();
            onADCountChange();
        }
    }

    /// <summary>
    /// An IAP claim shows IapReceived, else an ad claim shows AdReceived, else Content; the buy
    /// button stays enabled only while neither is claimed. The ad-claim button here divides
    /// totalAdCount by the configured count, e.g. 20 of 25 gives 0.8 and stays hidden, rather than
    /// using the progress curve.
    /// </summary>
    private void OnProductStateChange(params object[] list)
    {
        //购买是否可以点击
        Btn.enabled = !productInfo.isAdReward && !productInfo.isIapRewarded;
        //广告购买领取
        BtnAdReward.gameObject.SetActive(!productInfo.isAdReward && !productInfo.isIapRewarded && (app.appData.iapData.totalAdCount/ GetTotalCountByProduct()) >= 1);
        //判断领取状态
        if (productInfo.isIapRewarded)
        {
            Content.SetActive(false);
            IapReceived.SetActive(true);
            AdReceived.SetActive(false);
        }
        else if(productInfo.isAdReward)
        {
            Content.SetActive(false);
            IapReceived.SetActive(false);
            AdReceived.SetActive(true);
        }
        else
        {
            Content.SetActive(true);
            IapReceived.SetActive(false);
            AdReceived.SetActive(false);
        }
    }

    /// <summary>
    /// Sends the product's CPS code before a buy starts; unknown ids report nothing.
    /// </summary>
    private void ReportBuyEvent()
    {
        switch (product)
        {
            case "product_3":
                app.platformSystem.CpsReport("910004");
                break;
            case "product_1":
                app.platformSystem.CpsReport("910002");
                break;
            case "product_2":
                app.platformSystem.CpsReport("910003");
                break;
            case "product_4":
                app.platformSystem.CpsReport("910015");
                break;
            case "product_6":
                app.platformSystem.CpsReport("910020");
                break;
        }
    }

    /// <summary>
    /// After a successful buy, sends the product's CPS code plus a per-product and a shared charge
    /// event.
    /// </summary>
    private void ReportSuccessEvent()
    {
        switch (product)
        {
            case "product_3":
                app.platformSystem.CpsReport("910007");
                app.platformSystem.reportEvent("charge_3");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_1":
                app.platformSystem.CpsReport("910005");
                app.platformSystem.reportEvent("charge_1");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_2":
                app.platformSystem.CpsReport("910006");
                app.platformSystem.reportEvent("charge_2");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_4":
                app.platformSystem.CpsReport("910016");
                app.platformSystem.reportEvent("charge_4");
                app.platformSystem.reportEvent("charge_anyone");
                break;
            case "product_6":
                app.platformSystem.CpsReport("910021");
                app.platformSystem.reportEvent("charge_6");
                app.platformSystem.reportEvent("charge_anyone");
                break;
        }
    }

    /// <summary>
    /// After an ad claim succeeds, sends that product's CPS code.
    /// </summary>
    private void ReportAdSuccessEvent()
    {
        switch (product)
        {
            case "product_3":
                app.platformSystem.CpsReport("910037");
                break;
            case "product_1":
                app.platformSystem.CpsReport("910035");
                break;
            case "product_2":
                app.platformSystem.CpsReport("910036");
                break;
            case "product_4":
                app.platformSystem.CpsReport("910038");
                break;
            case "product_6":
                app.platformSystem.CpsReport("910039");
                break;
        }
    }

    /// <summary>
    /// Price passed to BuyProductCmd; unknown ids give 0.
    /// </summary>
    private int GetPrice()
    {
        switch (product)
        {
            case "product_3":
                return 30;
            case "product_1":
                return 6;
            case "product_2":
                return 58;
            case "product_4":
                return 1;
            case "product_6":
                return 38;
        }
        return 0;
    }

    /// <summary>
    /// The ad-claim button is disabled first and not re-enabled here, so a second tap cannot start
    /// another claim. RewardProductCmd resolves "1" after marking isAdReward, and IAPProductCmd
    /// yields RewardData only for product_1; other products apply their effect without a reward
    /// popup.
    /// </summary>
    private void BtnAdClick()
    {
        BtnAdReward.interactable = false;
        new RewardProductCmd(app).Send(product).Then(v =>
        {
            if (v.ToString() == "1")
            {
                ReportAdSuccessEvent();
                new IAPProductCmd(app).Send(product).Then(data => {
                    if (data is RewardData)
                    {
                        stage.AddSystem(new RewardSystem(data as RewardData));
                    }
                });
            }
        });
    }

    /// <summary>
    /// The buy button stays disabled during the purchase and is re-enabled only on failure; on "1"
    /// the received panel shows at once, before IAPProductCmd grants the goods.
    /// </summary>
    private void BtnClick()
    {
        ReportBuyEvent();

        Btn.interactable = false;
        new BuyProductCmd(app).Send(product, GetPrice()).Then(v => {
            if (v.ToString() == "1")
            {
                ReportSuccessEvent();
                app.tipsSystem.Show(AppData.languageData.GetString("iap_successTip"));
                Content.SetActive(false);
                IapReceived.SetActive(true);
                new IAPProductCmd(app).Send(product).Then(data => {
                    if (data is RewardData)
                    {
                        stage.AddSystem(new RewardSystem(data as RewardData));
                    }
                });
            }
            else
            {
                Btn.interactable = true;
                app.tipsSystem.Show(AppData.languageData.GetString("iap_errorTip"));
            }
        });
    }
}
