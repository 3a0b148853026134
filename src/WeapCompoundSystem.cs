/*
 * Opens the weapon merge screen. DoInit instantiates the compound view prefab on the UI layer and
 * registers three mediators from its root object: the merge screen mediator and the coin and
 * diamond effect mediators. These are registered before the base init runs.
 */
using RSG;
using UnityEngine;

public class WeapCompoundSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var item = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/WeaponCompoundView");
        item = GameObject.Instantiate(item);
        var mediator = item.GetComponent<WeapCompoundMediator>();
        app.layerSystem.addToUILayer(item.GetComponent<RectTransform>());
        this.AddMediator(mediator);

        var coin = item.GetComponent<CoinEffectMediator>();
        this.AddMediator(coin);
        
        var diamond = item.GetComponent<DiamondEffectMediator>();
        this.AddMediator(diamond);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
