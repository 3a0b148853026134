/*
 * A mediator that shares the flight box data; when a box action finishes, OnActionOver restarts
 * the countdown through that data.
 */
using cfg.config;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class FlightBox : BaseMediator
{

    private FlightBoxData flightBoxData;
    public override IPromise DoInit()
    {
        flightBoxData = systemData as FlightBoxData;
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }

    public void OnActionOver()
    {
        // Marks the property as changed, then commits; FlightBoxMediator listens on this key to
        // hide the box and resume counting.
        flightBoxData.StartUpdateTime();
        flightBoxData.commit();
    }
}
