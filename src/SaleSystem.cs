/*
 * Opens the bulk-sale window. The WinBulkSale prefab is instantiated and placed on the UI layer,
 * and its SaleMedaitor and DiamondEffectMediator are registered with this system. Starting the
 * system calls ShowScreenInsertion before the base start.
 */
using UnityEngine;

public class SaleSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        GameObject box = UnityEngine.Object.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinBulkSale"));
        app.layerSystem.addToUILayer(box.GetComponent<RectTransform>());
        AddMediator(box.GetComponent<SaleMedaitor>());
        AddMediator(box.GetComponent<DiamondEffectMediator>());
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion();
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }
}
