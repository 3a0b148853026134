using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RSG;
using UnityEngine.SceneManagement;

/// <summary>
/// A stage of the game, such as the lobby or a battle. It inits and starts its systems with
/// itself; a system added later is inited, and started, at once. Stacked systems are pop-ups
/// shown one after another: the next when the one before is removed.
/// </summary>
public class BaseStage
{
    public GameApp app;
    public IData stageData;

    private List<BaseSystem> systems = new List<BaseSystem>();
    private Queue<BaseSystem> stackSystems = new Queue<BaseSystem>();
    private BaseSystem shownStackSystem;
    private bool inited;
    private bool started;

    public void AddSystem(BaseSystem system, IData data = null)
    {
        system.app = app;
        system.stage = this;
        if (data != null)
        {
            system.AddSystemData(data);
        }
        systems.Add(system);
        if (started)
        {
            system.DoInit().Then(() => system.DoStart());
        }
        else if (inited)
        {
            system.DoInit();
        }
    }

    public void AddStackSystem(BaseSystem system)
    {
        stackSystems.Enqueue(system);
    }

    public void ShowStackSystem()
    {
        if (shownStackSystem == null && stackSystems.Count > 0)
        {
            shownStackSystem = stackSystems.Dequeue();
            AddSystem(shownStackSystem);
        }
    }

    public void RemoveBean(BaseSystem system)
    {
        if (systems.Remove(system))
        {
            system.DoStop();
        }
        if (system == shownStackSystem)
        {
            shownStackSystem = null;
            ShowStackSystem();
        }
    }

    public T GetBean<T>() where T : BaseSystem
    {
        return systems.OfType<T>().FirstOrDefault();
    }

    public virtual IPromise DoInit()
    {
        inited = true;
        return Promise.All(systems.ToList().Select(s => s.DoInit()));
    }

    public virtual IPromise DoStart()
    {
        started = true;
        return Promise.All(systems.ToList().Select(s => s.DoStart()));
    }

    public virtual IPromise DoStop()
    {
        stackSystems.Clear();
        shownStackSystem = null;
        var stopped = systems.ToList();
        systems.Clear();
        return Promise.All(stopped.Select(s => s.DoStop()));
    }

    /// <summary>
    /// Loads the scene, reporting its progress each frame, and calls complete once it is active.
    /// </summary>
    protected IEnumerator LoadScene(string name, Action<float> progress, Action complete)
    {
        var operation = SceneManager.LoadSceneAsync(name);
        while (!operation.isDone)
        {
            progress(operation.progress);
            yield return null;
        }
        complete();
    }
}
