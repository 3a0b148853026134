/*
 * Shows one item of a rank reward, the icon and count at position index of the config's Items and
 * Nums lists. A mask appears once the reward is claimed, and the GameObject is destroyed on stop.
 */
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class DanItemRewardMediator : BaseMediator
{

    public Image ItemIcon;
    public Text ItemNum;
    public GameObject ItemMask;
    public Sprite[] coinAndDiamonds = new Sprite[2];

    DanRewardInfo itemData;

    int rewardType = 0;
    int checkLength = 0;
    int index = 0;

    //创建之前关联数据
    public override IPromise DoInit()
    {


        return base.DoInit();

    }

    public void setData(DanRewardInfo data, int index)
    {
        this.index = index;
        itemData = data;
        ItemMask.SetActive(data.state);
        // index must be valid for both Items and Nums, which are read at the same position.
        ItemConfig config = app.configData.itemConfig[data.config.Items[index]];
        ItemIcon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        ItemNum.text = "" + data.config.Nums[index];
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
