/*
 * Shows a clickable box on a repeating 60-second countdown that pauses while the guide runs.
 * secondUpdate ticks the timer; when it runs out, the box appears and the count freezes. A
 * START_UPDATE_TIME change on the shared data hides the box and resumes counting. Clicking the box
 * raises that change itself and opens a reward view.
 */
using cfg.config;
using DG.Tweening;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FlightBoxMediator : BaseMediator, UpdateAble
{
    [SerializeField] private RectTransform box;
    [SerializeField] private Button BtnBox;

    [SerializeField] private FlightBox flightBox;

    private const float INTERVAL_TIME = 60;
    /// <summary>
    /// Starts at 0, so the first tick outside the guide takes it to -1 and shows the box at once;
    /// later shows come INTERVAL_TIME seconds after counting resumes.
    /// </summary>
    private float timer = 0;

    private bool isUpdate = true;
    private FlightBoxData flightBoxData;


    public override IPromise DoInit()
    {
        flightBoxData = systemData as FlightBoxData;
        app.touchSystem.Regist(BtnBox, OnBtnBoxClick);
        flightBoxData.regist(FlightBoxData.START_UPDATE_TIME, startUpdateTime);
        system.AddMediator(flightBox);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        flightBoxData.unregist(FlightBoxData.START_UPDATE_TIME, startUpdateTime);
        Destroy(gameObject);
        return base.DoStop();
    }

    public void frameUpdate(float delta)
    {

    }

    public void secondUpdate()
    {
        if (app.appData.guideData.isGuide) return;
        if (isUpdate)
        {
            timer -= 1;
        }
        if (timer <= 0)
        {
            // The timer is frozen and reloaded here, so the next 60 seconds only start once
            // startUpdateTime sets isUpdate again.
            isUpdate = false;
            timer = INTERVAL_TIME;
            BoxAction();
        }
    }

    private void startUpdateTime(object[] obj)
    {
        isUpdate = true;
        BoxStopAction();
    }

    private void OnBtnBoxClick()
    {
        app.cpsSystem.EventRequest("100016", "1");
        // Restarts the countdown, which also hides the box, before the reward view opens.
        flightBoxData.StartUpdateTime();
        flightBoxData.commit();
        var prefab = GameObject.Instantiate(app.assetSystem.LoadGameObject("FlightBox/Prefabs/FlightBoxReward"));
        app.layerSystem.addToUILayer(prefab.GetComponent<RectTransform>());
        system.AddMediator(prefab.GetComponent<FlightBoxRewardMediator>());
    }
    private void BoxAction()
    {
        box.gameObject.SetActive(true);
    }

    private void BoxStopAction()
    {
        box.gameObject.SetActive(false);
    }

}
