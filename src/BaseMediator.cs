using RSG;
using UnityEngine;

/// <summary>
/// The component that drives a view for its system.
/// </summary>
public class BaseMediator : MonoBehaviour
{
    public GameApp app { get; set; }
    public BaseStage stage;
    public BaseSystem system;

    public IData stageData
    {
        get { return stage.stageData; }
    }

    public IData systemData
    {
        get { return system.systemData; }
    }

    public virtual IPromise DoInit()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStart()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStop()
    {
        return Promise.Resolved();
    }
}
