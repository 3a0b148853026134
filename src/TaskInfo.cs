using Newtonsoft.Json;

/// <summary>
/// The player's progress on a daily task; state 0 running, 1 completed, 2 paid.
/// </summary>
public class TaskInfo : IData
{
    public const string STATE_CHANGE = "state-change";

    public int ID;
    public int progress;

    private int _state;
    public int state
    {
        get { return _state; }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    [JsonIgnore]
    public TaskConfig config;
}
