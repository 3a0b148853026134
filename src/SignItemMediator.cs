/*
 * Drives one day tile of the sign panel. InitData binds the tile to day index+1 and subscribes to
 * DAY_CHANGE, removing any earlier subscription first so that repeated calls don't double it, then
 * refreshes at once. CheckItemIcon darkens days already claimed and lights only the next claimable
 * day. For example, with day 3 last claimed yesterday, tiles 1 to 3 are dark and tile 4 is lit.
 */
using System;
using UnityEngine;

public class SignItemMediator : BaseMediator
{
    public GameObject SignDay_light;
    public GameObject Black;

    private SignInfo signInfo;
    private SignConfig config;
    private int index;
    private int id = -1;
    private int quality = -1;

    public override RSG.IPromise DoInit()
    {
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (signInfo != null)
        {
            signInfo.unregist(SignInfo.DAY_CHANGE, CheckItemIcon);
        }
        return base.DoStop();
    }

    public void InitData(int index)
    {
        this.index = index;
        signInfo = app.appData.signInfo;

        app.configData.signConfig.TryGetValue(index + 1, out config);

        if (signInfo != null)
        {
            signInfo.unregist(SignInfo.DAY_CHANGE, CheckItemIcon);
            signInfo.regist(SignInfo.DAY_CHANGE, CheckItemIcon);
        }
        CheckItemIcon();
    }

    private void CheckItemIcon(params object[] args)
    {
        int receiveDay = index + 1;
        // Earlier days have already been claimed.
        if (receiveDay < signInfo.day)
        {
            Black.SetActive(true);
        }
        else if (receiveDay == signInfo.day)
        {
            DateTime lastReceiveDate = new DateTime(signInfo.lastSignTime);
            // The current day's tile stays dark unless the last claim's date is later than today.
            if (Utils.SameDay(lastReceiveDate, DateTime.Now) || lastReceiveDate.Date < DateTime.Now.Date)
            {
                Black.SetActive(true);
                SignDay_light.SetActive(false);
            }
            else
            {
                Black.SetActive(false);
            }
        }
        else
        {
            Black.SetActive(false);
            //判断是否为今日领取
            if ((receiveDay == signInfo.day + 1) && !Utils.SameDay(new DateTime(app.appData.signInfo.lastSignTime), DateTime.Now))
            {
                SignDay_light.SetActive(true);
            }
            else
            {
                SignDay_light.SetActive(false);
            }
        }
    }
}
