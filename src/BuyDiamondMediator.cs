/*
 * Offers a fixed diamond amount taken from gameConfig[10]. A normal claim adds it once, and the
 * double button adds it twice after a rewarded ad has been watched to the end. Each claim bumps
 * VedioDiamondMax, saves the user info and closes the screen; closing without a claim only sends
 * an event.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class BuyDiamondMediator : BaseMediator
{
    public Text TextNum;

    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnReceive;
    [SerializeField]
    private Button btnDouble;

    public GameObject ImgAd;
    public override IPromise DoInit()
    {
        ImgAd.SetActive(!app.adSystem.IsAdWipe());

        //钻石购买UI弹出
        app.cpsSystem.EventRequest("9001", "1");
        // The displayed amount and the granted amount read the same config entry, so they stay in
        // step.
        TextNum.text = "" + app.configData.gameConfig[10].Value;
        app.touchSystem.Regist(btnClose, onCloseClick);
        app.touchSystem.Regist(btnReceive, () => BtnReceiveClick());
        app.touchSystem.Regist(btnDouble, BtnDoubleClick);

        return base.DoInit();
    }

    //领取双倍
    public void BtnDoubleClick()
    {
        GameConfig cfg = app.configData.gameConfig[84];
        // The localized limit tip appears only when VedioDiamondMax has reached
        // gameConfig[84].Value and IsAdWipe is true; otherwise the ad plays.
        if (app.appData.userInfo.VedioDiamondMax >= cfg.Value && app.adSystem.IsAdWipe())
        {
            app.tipsSystem.Show(AppData.languageData.GetString("ad_countTip"));
            return;
        }
        //钻石购买UI双倍领取按钮
        app.cpsSystem.EventRequest("9003", "1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) => {
            if (isOver) {
                //钻石购买UI双倍领取数量到账
                app.cpsSystem.EventRequest("9004", "1");
                BtnReceiveClick(2);
            }
        });
    }

    //领取普通
    public void BtnReceiveClick(int index = 1) {
        app.appData.userInfo.VedioDiamondMax++;
        // Example: a config value of 50 adds 50 on a normal claim and 100 on the ad claim, where
        // index is 2.
        app.appData.userInfo.diamonds += app.configData.gameConfig[10].Value * index;
        
        // The commit waits for the save promise, while closeUI runs straight away.
        new SaveUserInfoCmd(app).Send().Then(v => {
            app.appData.userInfo.commit();
        });
        closeUI();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
    public void closeUI()
    {
        stage.RemoveBean(system);
    }
    void onCloseClick()
    {
        //钻石购买UI关闭
        app.cpsSystem.EventRequest("9002", "1");
        closeUI();
    }
}
