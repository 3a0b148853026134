using RSG;
using UnityEngine;

/// <summary>
/// The support box offered after a lost battle.
/// </summary>
public class SupportBoxSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("SupportBox/Prefabs/SupportBox"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<SupportBoxMediator>());
        return base.DoInit();
    }
}
