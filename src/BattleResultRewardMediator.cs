/*
 * Fills one reward slot on the result screen with an item icon, a quality background and a
 * formatted amount. Plain rewards pass no dan info and use the index as the item id. Dan rewards
 * read the item id from the dan config at that index, and switch to the next dan's rewards once
 * the current one is claimed.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BattleResultRewardMediator : BaseMediator
{
    public Image NewAd;

    [Tooltip("物品底图")]
    public Image ImgBg;

    [Tooltip("物品图片")]
    public Image ImgIcon;

    [Tooltip("物品名称")]
    public Text ItemName;

    [Tooltip("物品数量")]
    public Text TextNum;

    public GameObject ItemMask;

    public override IPromise DoInit()
    {
        return base.DoInit();
    }

    public void setData(ItemType type, DanRewardInfo danRewardInfo,BigInteger rewardNum,int index, int quality, bool isAd = false,
        bool rewarded = false)
    {
        //匹配段位奖励
        if (danRewardInfo != null)
        {
            // For an unclaimed dan reward, the label names the current dan.
            if (!danRewardInfo.state)
            {
                ItemName.text = string.Format(AppData.GetLangStr("BattleResultReward_getDan"), AppData.GetLangStr(danRewardInfo.config.Name));
            }
            else
            {
                ItemMask.SetActive(false);
                // When the reward is claimed and a higher dan exists, the slot shows the next
                // dan's reward under a mask; at the last dan the whole slot is hidden.
                if (app.appData.danRewardData.list.Count > app.appData.userInfo.Dan)
                {
                    danRewardInfo =
                        app.appData.danRewardData.list.Find(reward => reward.config.ID == app.appData.userInfo.Dan + 1);
                    ItemName.text = string.Format(AppData.GetLangStr("BattleResultReward_getDan"), AppData.GetLangStr(danRewardInfo.config.Name));
                    ItemName.gameObject.SetActive(true);
                    ItemMask.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }

        // Dan rewards map the index into the dan's item list; otherwise the index is the item id
        // itself, as with 666 and 888 from BattleResultMediator.
        int itemId = danRewardInfo != null ? danRewardInfo.config.Items[index]: index;

        NewAd.gameObject.SetActive(isAd);

        var itemConfig = app.configData.itemConfig[itemId];

        // Quality 0 keeps the existing background.
        if (quality != 0)
        {
            ImgBg.sprite = app.assetSystem.LoadItemQualityBgAsset(quality);
        }
        ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        TextNum.text = BigNumUtils.ToString(rewardNum, 2);
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Object.Destroy(gameObject);
        return base.DoStop();
    }
}
