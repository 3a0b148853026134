/*
 * Shows a download-promotion popup. DoInit hides the main button until a remote image loads, then
 * shows it with that image. DoStart and DoStop raise and restore the ad interval around the
 * popup's lifetime. Clicks are throttled to once per 3 seconds and act on the platform's download
 * state for id 2.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;
using System;

public class DownloadGameMediator : BaseMediator
{
    //创建绑定的配置

    public Button BtnNormal;
    public Button BtnClose;

    private long shouYouClickTime = 0;

    //创建之前关联数据
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);

        BtnNormal.gameObject.SetActive(false);
        // A fresh Guid is appended to the query so each request is distinct.
        new ImageMsgCmd(app).Send("https://assets.example/download_icon1.png?" + Guid.NewGuid().ToString()).Then(t =>
        {
            BtnNormal.gameObject.SetActive(true);
            BtnNormal.GetComponent<Image>().overrideSprite = t;
        });
        return base.DoInit();
    }

    //创建获取绑定数据
    public override IPromise DoStart()
    {
        app.cpsSystem.EventRequest("910027", "1");
        app.adSystem.SetMaxAdInterval();
        return base.DoStart();
    }

    // 销毁之前关联数据
    public override IPromise DoStop()
    {
        app.adSystem.RestoreAdInterval();
        Destroy(this.gameObject);
        return base.DoStop();
    }

    void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    void BtnNormalClick()
    {
        // shouYouClickTime starts at 0 ticks (year 1), so the first click always passes.
        if ((DateTime.Now - new DateTime(shouYouClickTime)).TotalSeconds < 3)
        {
            return;
        }

        shouYouClickTime = DateTime.Now.Ticks;

        // State 1 counts and starts the download, then closes the popup; state 2 shows a tip; any
        // other state does nothing.
        switch (app.platformSystem.getDownloadState(2))
        {
            case 1:
                {
                    app.appData.userInfo.downloadShouYouCount++;
                    app.cpsSystem.EventRequest("910028", "1");
                    app.platformSystem.reportEvent("skip_press2");
                    app.platformSystem.downloadApk(2);
                    stage.RemoveBean(this.system);
                    break;
                }
            case 2:
                {
                    app.tipsSystem.Show(AppData.languageData.GetString("download_execTip"));
                    break;
                }
            default:
                {
                    break;
                }
        }
    }
}
