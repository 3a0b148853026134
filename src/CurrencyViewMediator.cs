/*
 * Keeps the coin and diamond counters in step with the user info by listening for its change
 * events from init until stop. DoStart calls both handlers once with null so the counters are
 * filled before any change arrives. The plus buttons open the coin and diamond purchase systems.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class CurrencyViewMediator : BaseMediator {

    [SerializeField]
    private Button addCoin;
    [SerializeField]
    private Button addDiamond;
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Text diamondTxt;

    public override IPromise DoInit() {
        app.touchSystem.Regist(addCoin, addCoinClick);
        app.touchSystem.Regist(addDiamond, addDiamondClick);
        app.appData.userInfo.regist(UserInfo.COIND_CHANGE, OnCoinChange);
        app.appData.userInfo.regist(UserInfo.DIAMOND_CHANGE, OnDiamondChange);
        return base.DoInit();
    }

    public override IPromise DoStart() {
        OnCoinChange(null);
        OnDiamondChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop() {
        // Unregisters the same handlers that DoInit registered, so a stopped view no longer
        // receives updates.
        app.appData.userInfo.unregist(UserInfo.COIND_CHANGE, OnCoinChange);
        app.appData.userInfo.unregist(UserInfo.DIAMOND_CHANGE, OnDiamondChange);

        return base.DoStop();
    }

    private void OnCoinChange(object[] args) {
        // Coins are a numeric string formatted with two digits by BigNumUtils; diamonds are
        // printed directly.
        coinTxt.text = BigNumUtils.ToString(app.appData.userInfo.coin, 2);
    }

    private void OnDiamondChange(object[] args) {
        diamondTxt.text = app.appData.userInfo.diamonds.ToString();
    }

    public void addCoinClick() {
        stage.AddSystem(new BuyCoinSystem());
    }

    public void addDiamondClick() {
        stage.AddSystem(new BuyDiamondSystem());
    }
}
