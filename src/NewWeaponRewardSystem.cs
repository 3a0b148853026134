/*
 * Opens the new weapon reward popup for one slot. DoInit stores the slot as system data,
 * instantiates the NewWeaponReward prefab on the UI layer and registers its mediator. DoStart then
 * calls ShowScreenInsertion with true before the base start runs.
 */
using RSG;
using PelriZo;
using UnityEngine;

public class NewWeaponRewardSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public NewWeaponRewardSystem(SlotInfo _slotInfo)
    {
        slotInfo = _slotInfo;
    }

    public override IPromise DoInit()
    {
        this.AddSystemData(slotInfo);
        var item = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/NewWeaponReward");
        item = Instantiate(item);
        var mediator = item.GetComponent<NewWeaponRewardMediator>();
        app.layerSystem.addToUILayer(item.GetComponent<RectTransform>());
        this.AddMediator(mediator);


        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Runs after DoInit has placed the popup.
        app.adSystem.ShowScreenInsertion(true);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
