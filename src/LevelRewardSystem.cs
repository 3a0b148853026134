/*
 * Loads and instantiates the level reward prefab, places it on the UI layer and hands its
 * LevelRewardMediator to this system.
 */
using RSG;
using UnityEngine;

/// <summary>
/// The level rewards window.
/// </summary>
public class LevelRewardSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("LevelReward/Prefabs/LevelReward"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<LevelRewardMediator>());
        return base.DoInit();
    }
}
