/*
 * Builds the rank-reward list screen. It adapts the layout to banner and notch sizes, registers
 * the close button and currency view, and creates one DanItemMediator row per entry in
 * danRewardData.list. Closing removes the whole system from the stage.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class DanRewardMediator : BaseMediator
{
    public RectTransform adapter;
    public Button BtnClose;
    public GameObject ItemContent;
    public GameObject DanItem;

    public CurrencyViewMediator currenctMediator;

    //创建之前关联数据
    public override IPromise DoInit()
    {
        // Insets the bottom by the banner height and the top by the notch height.
        ScreenAdapter.BottomAdapter(this.adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(this.adapter, -Config.NotchHeight);
        app.touchSystem.Regist(BtnClose, this.OnCloseClick);
        this.system.AddMediator(this.currenctMediator);
        int count = app.appData.danRewardData.list.Count;
        // Rows are instantiated in list order, so the on-screen order follows danRewardData.list.
        for (int i = 0; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(DanItem, ItemContent.transform);
            DanItemMediator mediator = item.GetComponent<DanItemMediator>();
            this.system.AddMediator(mediator);
            mediator.setData(app.appData.danRewardData.list[i]);
        }
        return base.DoInit();
    }

    public void OnCloseClick()
    {
        this.stage.RemoveBean(this.system);
    }

    // 销毁之前关联数据
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(this.gameObject);
        return base.DoStop();
    }
}
