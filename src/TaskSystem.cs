/*
 * Builds the daily tasks window from its prefab, puts it on the UI layer and registers its
 * mediator before the base init runs.
 */
using RSG;
using UnityEngine;

/// <summary>
/// The daily tasks window.
/// </summary>
public class TaskSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("Task/Prefabs/Task"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<TaskMediator>());
        return base.DoInit();
    }
}
