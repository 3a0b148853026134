/*
 * Offers coins whose amount is derived from the current merge level. A normal claim adds the
 * amount once; the double button plays a rewarded ad and adds it twice. The gold field holds one
 * hundred times the granted amount, so both the display and the grant divide it by 100. Each claim
 * bumps VedioCoinMax, saves the user info and closes the screen.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BuyCoinMediator : BaseMediator {
    public Text TextNum;
    BigInteger gold;

    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnReceive;
    [SerializeField]
    private Button btnDouble;

    public GameObject ImgAd;
    public override IPromise DoInit() {

        //金币购买UI弹出
        app.cpsSystem.EventRequest("8001", "1");
        // Uses the config of weapon 10000 + (MergeLevel - 2), never below 10001.
        int mergeLevel = app.appData.mergeData.MergeLevel - 2;
        mergeLevel = mergeLevel >= 1 ? mergeLevel : 1;
        ItemConfig weaponConfig = app.configData.itemConfig[10000 + mergeLevel];
        gold = app.appData.mergeData.GetCurrentPrice(weaponConfig.ID, weaponConfig.Gold);
        // Example: MergeLevel 10 and a current price of 500 give 500 × 90 × 2 + 1000 = 91000,
        // which is shown and granted as 910.
        gold = gold * (100 - app.appData.mergeData.MergeLevel) * 2 + 1000;
        // BigInteger division truncates, so any remainder below 100 is dropped from both the
        // display and the grant.
        TextNum.text = BigNumUtils.ToString(gold / 100, 2);
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        app.touchSystem.Regist(btnClose, onCloseClick);
        app.touchSystem.Regist(btnReceive, () => BtnReceiveClick());
        app.touchSystem.Regist(btnDouble, BtnDoubleClick);

        return base.DoInit();
    }

    //领取双倍
    public void BtnDoubleClick() {
        GameConfig cfg = app.configData.gameConfig[83];
        // The out-of-uses tip appears only when VedioCoinMax has reached gameConfig[83].Value and
        // IsAdWipe is true; in every other case the ad plays.
        if (app.appData.userInfo.VedioCoinMax >= cfg.Value && app.adSystem.IsAdWipe()) {
            app.tipsSystem.Show("次数已用完，次日恢复");
            return;
        }
        //金币购买UI双倍领取按钮
        app.cpsSystem.EventRequest("8003", "1");
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) => {
            if (isOver) {
                //金币购买UI双倍领取数量到账
                app.cpsSystem.EventRequest("8004", "1");
                // The ad path grants twice the amount of a normal claim.
                BtnReceiveClick(2);
            }
        });
    }
    //领取普通
    public void BtnReceiveClick(int index = 1) {
        // The counter rises on every claim, whether it was normal or doubled.
        app.appData.userInfo.VedioCoinMax++;
        // Coins are stored as a decimal string, so the value is parsed to a BigInteger, the grant
        // is added, and the result is written back as a string. BigInteger.Parse throws if the
        // stored text is not a number.
        app.appData.userInfo.coin = (BigInteger.Parse(app.appData.userInfo.coin) + gold / 100 * index).ToString();
        // The commit waits for the save promise, but closeUI runs at once without waiting.
        new SaveUserInfoCmd(app).Send().Then(v => {
            app.appData.userInfo.commit();
        });
        closeUI();
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }

    public override IPromise DoStop() {
        Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick() {
        //金币购买UI关闭
        app.cpsSystem.EventRequest("8002", "1");
        closeUI();
    }

    public void closeUI() {
        stage.RemoveBean(system);
    }

}
