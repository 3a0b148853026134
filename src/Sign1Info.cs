/*
 * Holds one day of the first sign-in track. state and state2 are separate claim flags, and each
 * raises STATE_CHANGE only when its value actually changes; day raises nothing. config is excluded
 * from JSON, so it must be reattached after every load, as GetSign1Cmd does.
 */
using Newtonsoft.Json;
using static AppLog;

public class Sign1Info : IData
{
    public const string STATE_CHANGE = "state-change";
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
            }
        }
    }

    private bool _state;
    public bool state
    {
        get
        {
            return _state;
        }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    private bool _state2;
    public bool state2
    {
        get
        {
            return _state2;
        }
        set
        {
            if (_state2 != value)
            {
                _state2 = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    [JsonIgnore]
    public SignConfig config;
}
