/// <summary>
/// Analytics events. No analytics server is rebuilt: an event is logged through AppLog.
/// </summary>
public class CpsSystem
{
    public void EventRequest(string eventId, string value = "1")
    {
        AppLog.Log("event " + eventId + " : " + value);
    }
}
