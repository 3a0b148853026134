/*
 * Opens the rank window by instantiating its prefab on the UI layer and attaching the prefab's
 * RankMediator, which does the rest.
 */
using RSG;
using UnityEngine;

/// <summary>
/// The rank list window.
/// </summary>
public class RankSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("RANK/Prefabs/Rank"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<RankMediator>());
        return base.DoInit();
    }
}
