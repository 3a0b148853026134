using System;

/// <summary>
/// Runs its action once, when the frames it has been given add up to the delay.
/// </summary>
public class DelayAction : UpdateAble
{
    private float delay;
    private Action action;
    private bool done;

    public DelayAction(float delay, Action action)
    {
        this.delay = delay;
        this.action = action;
    }

    public void frameUpdate(float delta)
    {
        if (done)
        {
            return;
        }
        delay -= delta;
        if (delay <= 0)
        {
            done = true;
            action();
        }
    }

    public void secondUpdate()
    {
    }
}
