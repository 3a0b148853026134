/*
 * Shows offline earnings with a claim multiplier that counts down while the popup is open. The
 * multiplier starts at 6 and, driven by secondUpdate, drops by one on every second call until it
 * reaches 2, swapping the sprite and replaying the effect each time. The double button claims the
 * earnings times the current multiplier after a finished rewarded video. The normal button, hidden
 * at first, claims them once. Both add to diamonds and to the string coin total, zero the offline
 * amounts and remove the popup's system.
 */
using UnityEngine;
using UnityEngine.UI;

public class OfflineMediator : BaseMediator, UpdateAble
{
    public Text GoldTxt;
    public Text DiamondTxt;
    public GameObject GoldItem;
    public GameObject DiamondItem;
    public Image Time;
    public Button BtnNormal;
    public Button BtnDouble;
    public Animation effect;
    public GameObject ImgAd;
    private AnimationState effectState;
    private int step;
    private int multiplier = 6;

    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnDouble, BtnDoubleClick);
        DiamondItem.SetActive(app.appData.userInfo.offLineDiamond > 0);
        GoldTxt.text = BigNumUtils.ToString(app.appData.userInfo.offLineCoin, 2);
        DiamondTxt.text = app.appData.userInfo.offLineDiamond.ToString();
        Time.sprite = app.assetSystem.LoadOfflineEarningsSpriteAsset(multiplier.ToString());
        effectState = effect["time"];
        effectState.time = 0f;
        effect.Play();
        BtnNormal.gameObject.SetActive(false);
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        return base.DoInit();
    }
    public override RSG.IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        Destroy(gameObject);
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        if (multiplier == 2)
        {
            return;
        }
        // Trace: call 2 sets 5, call 3 reveals the normal button, calls 4, 6 and 8 set 4, 3 and 2,
        // and later calls return at once.
        if (multiplier == 5)
        {
            BtnNormal.gameObject.SetActive(true);
        }
        step++;
        if (step % 2 == 0)
        {
            multiplier--;
            Time.sprite = app.assetSystem.LoadOfflineEarningsSpriteAsset(multiplier.ToString());
            effectState.time = 0f;
            effect.Play();
        }
    }

    private void BtnDoubleClick()
    {
        // Stopping updates first freezes the multiplier at its value when the button is clicked;
        // updates are not registered again, whatever the ad result.
        app.updateSystem.unregist(this);
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.EventRequest("100018", "1");
                app.appData.userInfo.diamonds += app.appData.userInfo.offLineDiamond * multiplier;
                // Coin is stored as a string, so it is parsed as a BigInteger, added to, and
                // written back as a string.
                app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) + app.appData.userInfo.offLineCoin * multiplier).ToString();
                app.appData.userInfo.offLineDiamond = 0;
                app.appData.userInfo.offLineCoin = 0;
                app.appData.userInfo.commit();
                stage.RemoveBean(system);
            }
        });
    }

    private void BtnNormalClick()
    {
        app.cpsSystem.EventRequest("100019", "1");
        app.appData.userInfo.diamonds += app.appData.userInfo.offLineDiamond;
        app.appData.userInfo.coin = (System.Numerics.BigInteger.Parse(app.appData.userInfo.coin) + app.appData.userInfo.offLineCoin).ToString();
        app.appData.userInfo.offLineDiamond = 0;
        app.appData.userInfo.offLineCoin = 0;
        app.appData.userInfo.commit();
        stage.RemoveBean(system);
    }
}
