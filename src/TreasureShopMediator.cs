/*
 * Fills the shop window: each offer, chest and free-reward view is registered with the owning
 * system as a mediator and given the app data entry at its index, and the close button removes
 * that system from the stage.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop: its offers, its chests and its daily free rewards, each in a view of its own.
/// </summary>
public class TreasureShopMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private ShopItemMediator[] items;
    [SerializeField]
    private ChestItemMediator[] chests;
    [SerializeField]
    private FreeItemMediator[] frees;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, () => stage.RemoveBean(system));
        var data = app.appData;
        // Views and entries pair by index up to the shorter count: with 4 views and 3 entries,
        // views 0 to 2 are filled, and view 3 stays unregistered and empty.
        for (int i = 0; i < items.Length && i < data.shopItemsData.shopItemDatas.Count; i++)
        {
            system.AddMediator(items[i]);
            items[i].SetData(data.shopItemsData.shopItemDatas[i]);
        }
        for (int i = 0; i < chests.Length && i < data.shopBoxesData.list.Count; i++)
        {
            system.AddMediator(chests[i]);
            chests[i].SetData(data.shopBoxesData.list[i]);
        }
        for (int i = 0; i < frees.Length && i < data.shopFreeData.list.Count; i++)
        {
            system.AddMediator(frees[i]);
            frees[i].SetData(data.shopFreeData.list[i]);
        }
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        // The window's object is destroyed along with the stopping mediator.
        Destroy(gameObject);
        return base.DoStop();
    }
}
