/*
 * Runs a promotional panel that fetches its button image and title text remotely, keeps the ad
 * interval at its maximum while open, and closes itself from either button. DoInit hides both
 * widgets and reveals each one only once its request resolves. DoStart and DoStop pair the ad
 * interval change with its restore, and DoStop also destroys the view.
 */
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class ExtraGameMediator : BaseMediator
{
    public Text title;
    public Button BtnNormal;
    public Button BtnClose;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        // The button stays hidden unless the image request resolves, because it is only revealed
        // in the Then callback; the title below works the same way.
        BtnNormal.gameObject.SetActive(false);
        new ImageMsgCmd(app).Send("https://assets.example/ldwz/moregame_icon1.png").Then((Sprite t) =>
        {
            BtnNormal.gameObject.SetActive(true);
            BtnNormal.GetComponent<Image>().overrideSprite = t;
        });

       title.gameObject.SetActive(false);

         new TextMsgCmd(app).Send("https://assets.example/ldwz/title.txt").Then((string t) =>
        {
            title.gameObject.SetActive(true);
            title.text = t;
        });

        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.cpsSystem.EventRequest("910008", "1");
        app.adSystem.SetMaxAdInterval();
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.adSystem.RestoreAdInterval();
        Destroy(gameObject);
        return base.DoStop();
    }
    private void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void BtnNormalClick()
    {
        // State 1 counts the download on the user data, reports it and starts the download. State
        // 2 only shows a waiting tip, and any other value does nothing here. Whatever the state,
        // the panel is removed afterwards.
        switch (app.platformSystem.getDownloadState((int)GameType.Shouyou))
        {
            case 1: //启动
                app.appData.userInfo.downloadShouYouCount += 1;
                app.cpsSystem.EventRequest("910009", "1");
                app.platformSystem.reportEvent("skip_press");
                app.platformSystem.downloadApk((int)GameType.Shouyou);
                stage.RemoveBean(system);
                break;
            case 2: //等待下载
                app.tipsSystem.Show(AppData.languageData.GetString("download_execTip"));
                break;
        }

        stage.RemoveBean(system);
    }
}
