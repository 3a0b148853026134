using RSG;
using UnityEngine;

/// <summary>
/// The shop window: its offers, chests and free rewards.
/// </summary>
public class TreasureShopSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var view = Instantiate(app.assetSystem.LoadGameObject("TreasureShop/Prefabs/TreasureShop"));
        app.layerSystem.addToUILayer(view.GetComponent<RectTransform>());
        AddMediator(view.GetComponent<TreasureShopMediator>());
        return base.DoInit();
    }
}
