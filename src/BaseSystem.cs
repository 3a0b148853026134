/*
 * Groups the mediators of one stage part and runs them through init, start and stop together,
 * first wiring each one to the app, stage and system. The inited and started flags let a mediator
 * added later catch up with the system. DoStop empties the list before stopping, so a later
 * RemoveBean stops nothing twice.
 */
using System.Collections.Generic;
using System.Linq;
using RSG;

/// <summary>
/// A part of a stage with its data and its mediators, the views it drives. Mediators are inited
/// and started with the system; one added later is inited, and started, at once.
/// </summary>
public class BaseSystem
{
    public GameApp app;
    public BaseStage stage;
    public IData systemData;

    private List<BaseMediator> mediators = new List<BaseMediator>();
    private bool inited;
    private bool started;

    public IData stageData
    {
        get { return stage.stageData; }
    }

    protected T Instantiate<T>(T original) where T : UnityEngine.Object
    {
        return UnityEngine.Object.Instantiate(original);
    }

    public void AddSystemData(IData data)
    {
        systemData = data;
    }

    public void AddMediator(BaseMediator mediator)
    {
        mediator.app = app;
        mediator.stage = stage;
        mediator.system = this;
        mediators.Add(mediator);
        // After DoStart, a late mediator is started only once its init promise resolves. After
        // DoInit alone it is only inited, and the system's DoStart then starts it with the rest.
        if (started)
        {
            mediator.DoInit().Then(() => mediator.DoStart());
        }
        else if (inited)
        {
            mediator.DoInit();
        }
    }

    public void RemoveBean(BaseMediator mediator)
    {
        // Stops only a mediator still held, so removing one twice, or one never added, does
        // nothing.
        if (mediators.Remove(mediator))
        {
            mediator.DoStop();
        }
    }

    public void RemoveBeans<T>(List<T> list) where T : BaseMediator
    {
        // Iterates a copy, so the given list can change during the removals without breaking the
        // loop.
        foreach (var mediator in list.ToList())
        {
            RemoveBean(mediator);
        }
    }

    public virtual IPromise DoInit()
    {
        inited = true;
        // The flag is set before the calls, so a mediator added during one of these inits is
        // handled by AddMediator; the snapshot keeps it out of this loop, and it is not inited
        // twice.
        return Promise.All(mediators.ToList().Select(m => m.DoInit()));
    }

    public virtual IPromise DoStart()
    {
        started = true;
        return Promise.All(mediators.ToList().Select(m => m.DoStart()));
    }

    public virtual IPromise DoStop()
    {
        // The list is cleared first, so a RemoveBean during or after the stop finds nothing and
        // stops no mediator twice.
        var stopped = mediators.ToList();
        mediators.Clear();
        return Promise.All(stopped.Select(m => m.DoStop()));
    }
}
