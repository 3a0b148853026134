using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GM panel: coins and diamonds at a tap, for trying the game out.
/// </summary>
public class GMMediator : BaseMediator
{
    private const int GM_COINS = 100000;
    private const int GM_DIAMONDS = 1000;

    [SerializeField]
    private Button btnCoin;
    [SerializeField]
    private Button btnDiamond;

    public override IPromise DoInit()
    {
        var user = app.appData.userInfo;
        app.touchSystem.Regist(btnCoin, () =>
        {
            user.coin = (BigInteger.Parse(user.coin) + GM_COINS).ToString();
            Save();
        });
        app.touchSystem.Regist(btnDiamond, () =>
        {
            user.diamonds += GM_DIAMONDS;
            Save();
        });
        return base.DoInit();
    }

    private void Save()
    {
        app.appData.userInfo.commit();
        new SaveUserInfoCmd(app).Send();
    }
}
