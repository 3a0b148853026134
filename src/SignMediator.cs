/*
 * Drives the sign-in panel. DoInit registers both buttons, sets up a SignItemMediator per tile and
 * subscribes to DAY_CHANGE, which toggles between the claim buttons and the received marker. It
 * also picks the day 7 icon by channel. A claim runs DoSignCmd and opens a RewardSystem with the
 * result. Once day 7 has been claimed, the panel closes itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SignMediator : BaseMediator
{
    [SerializeField] private GameObject BtnParent;
    [SerializeField] private Button btnSign;
    [SerializeField] private Button btnClose;
    [SerializeField] private GameObject recevied;
    [SerializeField] private GameObject signContent;
    [SerializeField] private Text doubleTxt;
    [SerializeField] private Image icon;

    private bool isNormalPost;
    private bool isAdPost;
    private SignInfo data;

    int curDay;

    public override RSG.IPromise DoInit()
    {
        app.cpsSystem.EventRequest("11001", "1");

        app.touchSystem.Regist(btnSign, onSignClick);
        app.touchSystem.Regist(btnClose, onCloseClick);

        InitSignContent();

        app.appData.signInfo.regist(SignInfo.DAY_CHANGE, OnDayChange);

        if (Config.channelPlatform == ChannelPlatform.XIAOMI)
        {
            icon.sprite = app.assetSystem.LoadSignSpriteAsset("audit_sign_day7");
        }
        else
        {
            icon.sprite = app.assetSystem.LoadSignSpriteAsset("sign_day7");
        }

        return base.DoInit();
    }


    public override RSG.IPromise DoStart()
    {
        // DAY_CHANGE fires only on later changes, so the initial button state is set here once.
        OnDayChange();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        app.appData.signInfo.unregist(SignInfo.DAY_CHANGE, OnDayChange);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnDayChange(params object[] args)
    {
        InitBtnStatus();
    }

    private void onSignClick()
    {
        new DoSignCmd(app)
            .Send()
            .Then(v =>
            {
                stage.AddSystem(new RewardSystem(v as RewardData));
                // DoSignCmd has already incremented day, so this checks the day just claimed.
                if (app.appData.signInfo.day == 7)
                {
                    stage.RemoveBean(system);
                }
            });
    }

    /// <summary>
    /// 根据情况刷新按钮状态
    /// </summary>
    private void InitBtnStatus()
    {
        // A claim stamped today hides the claim buttons and shows the received marker.
        if (Utils.SameDay(new DateTime(app.appData.signInfo.lastSignTime), DateTime.Now))
        {
            recevied.SetActive(true);
            //领取普通奖励
            BtnParent.SetActive(false);
        }
        else
        {
            recevied.SetActive(false);
            //领取普通奖励
            BtnParent.SetActive(true);
        }
    }

    private void InitSignContent()
    {
        // The last child is skipped. Child i becomes day i+1, so eight children give seven tiles.
        for (int i = 0; i < signContent.transform.childCount - 1; i++)
        {
            SignItemMediator item = signContent.transform.GetChild(i).GetComponent<SignItemMediator>();
            system.AddMediator(item);
            item.InitData(i);
        }
    }

    void onCloseClick()
    {
        app.cpsSystem.EventRequest("11002", "1");
        stage.RemoveBean(system);
    }

    public override void OnLanguageChange(params object[] obj)
    {
        base.OnLanguageChange(obj);
    }
}
