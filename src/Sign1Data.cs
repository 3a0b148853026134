/*
 * Holds the saved first sign-in track: its day entries, group, signDay counter and last claim time
 * in ticks. Only StateChange raises STATE_CHANGE; the signDay setter raises nothing.
 */
using System.Collections.Generic;

public class Sign1Data : IData
{
    public static string STATE_CHANGE = "state-change";
    public List<Sign1Info> list = new List<Sign1Info>();

    private int _signDay = 0;
    public int group = 0;
    public int signDay
    {
        get { return _signDay; }
        set
        {
            if (value != _signDay)
            {
                _signDay = value;
            }
        }
    }

    public long lastSignTime = 0;

    public void StateChange()
    {
        changeProperty(STATE_CHANGE);
    }
}
