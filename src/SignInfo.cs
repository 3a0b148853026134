/// <summary>
/// Holds the main sign-in record saved under "sign_info". Setting day raises DAY_CHANGE only on a
/// real change, and SignMediator and SignItemMediator refresh on that event.
/// </summary>
public class SignInfo : IData
{
    public static string DAY_CHANGE = "day-change";
    public int group;
    private int _day;
    public int day
    {
        get
        {
            return _day;
        }
        set
        {
            if (value != _day)
            {
                _day = value;
                changeProperty(DAY_CHANGE);
            }
        }
    }

    public long lastSignTime;
}
