/*
 * A data object whose only property change restarts the flight box countdown.
 */
using UnityEngine;

public class FlightBoxData : IData
{
    public const string START_UPDATE_TIME = "start-update-time";

    public void StartUpdateTime()
    {
        changeProperty(START_UPDATE_TIME);
    }
}
