/*
 * Builds the battle mode screen. It clears the content container, fits the panel between the
 * banner and the notch, creates one card per BattleModelData entry and registers each card with
 * the system. Closing removes the system, and stopping destroys the view.
 */
using UnityEngine;



public class BattleModelMediator : BaseMediator
{
    [SerializeField]
    private RectTransform adapter;
    [SerializeField]
    private UnityEngine.UI.Button btnClose;
    [SerializeField]
    private GameObject prefab;

    [SerializeField]
    private GameObject content;

    private BattleModelData battleModelData;
    public override RSG.IPromise DoInit()
    {
        // Removes any children placed in the editor so that only the generated cards remain.
        foreach (Transform child in content.transform)
        {
            Destroy(child.gameObject);
        }
        // Destroy only takes effect at the end of the frame, so the children are detached now to
        // keep them out of the container while the cards are added.
        content.transform.DetachChildren();
        battleModelData = systemData as BattleModelData;
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        for (int i = 0; i < battleModelData.list.Count; i++)
        {
            // The index i is passed on so the cards animate in one after another.
            BattleModelItemMediator item = Instantiate(prefab, content.transform).GetComponent<BattleModelItemMediator>();
            system.AddMediator(item);
            item.setData(battleModelData.list[i], i);
            item.transform.localScale = Vector3.one;
        }
        app.touchSystem.Regist(btnClose, onCloseClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    void onCloseClick()
    {
        stage.RemoveBean(system);
    }
}
