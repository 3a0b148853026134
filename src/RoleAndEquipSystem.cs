/*
 * Loads the role-and-equipment prefab, adds it to the UI layer and registers its
 * RoleAndEquipMediator in DoInit; start and stop only defer to the base system.
 */
using UnityEngine;
using RSG;

public class RoleAndEquipSystem : BaseSystem
{

    public override IPromise DoInit()
    {
        GameObject gameObject = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/RoleAndEquipView"));
        app.layerSystem.addToUILayer(gameObject.GetComponent<RectTransform>());
        AddMediator(gameObject.GetComponent<RoleAndEquipMediator>());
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
