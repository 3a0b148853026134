using RSG;
using UnityEngine;

/// <summary>
/// The GM panel of development builds.
/// </summary>
public class GMSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("GM/Prefabs/GM"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<GMMediator>());
        return base.DoInit();
    }
}
