/*
 * Holds the image and text references for one reward entry; its lifecycle methods only defer to
 * the base mediator.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxRewardItemMediator : BaseMediator
{

    public Image ImgBg;
    public Image ImgIcon;
    public Text TextNum;
    public Image QualityBg;
    public Image ImgQuality;
    public Text lvTxt;
    public GameObject rare;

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
        return base.DoStop();
    }
}
