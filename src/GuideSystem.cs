using RSG;
using UnityEngine;

/// <summary>
/// The new player's guide, over the lobby's panels.
/// </summary>
public class GuideSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("Guide/Prefabs/Guide"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<GuideMediator>());
        return base.DoInit();
    }
}
