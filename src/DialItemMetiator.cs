/*
 * Draws one wheel slot from a LotteryConfig: the item's icon at native size, and a count label
 * only when the count is above one.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class DialItemMetiator : BaseMediator
{
    [SerializeField]
    private Image itemIcon;
    [SerializeField]
    private Text itemNum;

    // 创建之前关联数据
    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public void setData(LotteryConfig lotteryInfo)
    {
        ItemConfig data = app.configData.itemConfig[lotteryInfo.ItemId];
        // When the lookup gives null, the icon keeps its previous sprite but the count is still
        // written.
        if (data != null)
        {
            itemIcon.sprite = app.assetSystem.LoadItemIconAsset(data.Icon);
            itemIcon.SetNativeSize();
            itemIcon.transform.localScale = Vector3.one;
        }
        // A count of 1 or less leaves the label empty, so 1 shows nothing and 5 shows "5".
        itemNum.text = lotteryInfo.ItemNum > 1 ? lotteryInfo.ItemNum.ToString() : "";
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
