/*
 * Shows the newbie equipment offer for the current newbieEquipTime and grants it after a finished
 * rewarded video. The offer is the item config at an index offset by newbieEquipTime, and each of
 * its Param entries is a box ID whose first box entry fills one slot. A finished ad sends an event
 * and runs GetNewbieEquipCmd, which rolls the rewards and advances newbieEquipTime. It then opens
 * a RewardSystem with the result and removes this popup's system.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewbieEquipMediator : BaseMediator
{
    public Text Title;
    public Image Desc;
    public List<NewbieItemMediator> list;
    public Button BtnNormal;
    public Button BtnClose;
    public GameObject ImgAd;
    private ItemConfig item;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        ItemConfig config = app.configData.itemConfig[1020 + app.appData.userInfo.newbieEquipTime];
        item = config;
        // Slots past the Param count are hidden, e.g. three box IDs with four slots leaves the
        // fourth inactive.
        for (int i = 0; i < list.Count; i++)
        {
            if (config.Param.Count > i)
            {
                List<BoxConfig> boxs = app.configData.boxByBoxIdConfigs[config.Param[i]];
                ItemConfig itemConfig = app.configData.itemConfig[boxs[0].ItemId];
                list[i].QualityBG.sprite = app.assetSystem.LoadItemQualityBgAsset(boxs[0].Quality);
                list[i].QualityName.sprite = app.assetSystem.LoadItemQualityAsset(boxs[0].Quality);
                list[i].Icon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
                list[i].gameObject.SetActive(true);
            }
            else
            {
                list[i].gameObject.SetActive(false);
            }
        }
        Desc.sprite = app.assetSystem.loadNewbieEquipAsset("desc_" + app.appData.userInfo.newbieEquipTime);
        setTitle();
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        return base.DoInit();
    }
    private void setTitle() {
        // Kept in its own method so that OnLanguageChange can refresh the title text.
        if (item != null) {
            Title.text = AppData.GetLangStr(item.Name);
        }
    }
    public override IPromise DoStart()
    {
        app.cpsSystem.EventRequest("100012", "1");
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void BtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void BtnNormalClick()
    {
        app.adSystem.PlayRewardedVideoAd((int)AdVideoType.NewbieEquipReward, (isOver, adType) =>
        {
            // Nothing is granted if the video did not play to the end.
            if (isOver)
            {
                app.cpsSystem.EventRequest("100013", "1");
                new GetNewbieEquipCmd(app).Send().Then((object rewardData) =>
                {
                    stage.AddSystem(new RewardSystem(rewardData as RewardData));
                    stage.RemoveBean(system);
                });
            }
        });
    }

      public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        setTitle();
    }
}
