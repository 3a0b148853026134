/*
 * Renders one rank-reward row and lets the player claim it. setData stores a DanRewardInfo and
 * redraws through updateItem. updateItem compares the user's Dan with the row's config ID to
 * choose reached or locked visuals, and uses the info's state flag to tell claimed from unclaimed.
 * A claim sends GetDanRewardCmd, opens a RewardSystem with the result and redraws the same row;
 * language changes also redraw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using RSG;

public class DanItemMediator : BaseMediator
{
    public Animation Effect;
    public Image DanIcon;
    public Text DanName;
    public Text CurrentDan;
    public Image Star;
    public Image Circle;
    public GameObject Pro;
    public GameObject HightLight;
    public Image RewardIcon;
    public GameObject Finished;
    public GameObject Redpoint;
    public Text RewardName;
    public GameObject Cover;
    public Button BtnReward;

    /// <summary>
    /// Set by setData; while it is null, updateItem draws nothing.
    /// </summary>
    DanRewardInfo danRewardInfo;

    //创建之前关联数据
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(BtnReward, OnRewardClick);

        return base.DoInit();

    }

    public void setData(DanRewardInfo data)
    {
        danRewardInfo = data;
        updateItem();
    }

    void updateItem()
    {
        if (danRewardInfo == null)
        {
            return;
        }
        DanIcon.sprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon, false);
        DanName.text = AppData.GetLangStr(danRewardInfo.config.Name);
        // Only the first configured reward item is shown; for a chest the label is a localized box
        // text instead of the first count in Nums.
        ItemConfig itemConfig = app.configData.itemConfig[danRewardInfo.config.Items[0]];
        RewardIcon.sprite = app.assetSystem.LoadItemIconAsset(itemConfig.Icon);
        if (itemConfig.Type == ItemType.Chest)
        {
            RewardName.text = AppData.GetLangStr("DanItem_box");
        }
        else
        {
            RewardName.text = danRewardInfo.config.Nums[0].ToString();
        }

        // Reached rank: lit circle and star. The effect, highlight and red point show only while
        // unclaimed (state false); the claimed mark and cover show only after claiming.
        if (app.appData.userInfo.Dan >= danRewardInfo.config.ID)
        {
            Circle.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Dengjixuanfuditu");
            Star.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Xinxin");
            Effect.gameObject.SetActive(!danRewardInfo.state);//闪光特效
            HightLight.SetActive(!danRewardInfo.state);//高光
            Redpoint.SetActive(!danRewardInfo.state);//红点
            Finished.SetActive(danRewardInfo.state);//已领取
            Cover.SetActive(danRewardInfo.state);//领取的底蒙区
            // The row for the current rank is enlarged and always plays the effect, even when
            // already claimed, overriding the flags set just above.
            if (app.appData.userInfo.Dan == danRewardInfo.config.ID)//当前段位
            {
                DanIcon.transform.localScale = new Vector3(1.2f, 1.2f, 1);
                Effect.transform.localScale = new Vector3(2.4f, 2.4f, 1);
                CurrentDan.text = AppData.GetLangStr("DanItem_current_dan");
                Effect.gameObject.SetActive(true);
                Effect.Play();
            }
            else
            {
                DanIcon.transform.localScale = new Vector3(1, 1, 1);
                Effect.transform.localScale = new Vector3(2, 2, 2);
                CurrentDan.text = "";
                Effect.gameObject.SetActive(false);
            }

        }
        else
        {
            // Locked rank: grey sprites, cover shown, and every claim indicator and the progress
            // object hidden.
            DanIcon.transform.localScale = new Vector3(1, 1, 1);
            Effect.transform.localScale = new Vector3(2, 2, 2);
            Circle.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Dengjixuanfuditu2");
            Star.sprite = app.assetSystem.LoadDanRewardSpriteAsset("Xinxin_gray");
            Cover.SetActive(true);
            Pro.SetActive(false);
            Finished.SetActive(false);
            Redpoint.SetActive(false);
            HightLight.SetActive(false);
            CurrentDan.text = "";
            Effect.gameObject.SetActive(false);
        }
        // When the config ID equals the list count, the progress bar's parent is hidden; in a
        // 5-entry list the row with ID 5 hides it and ID 1 keeps it.
        if (danRewardInfo.config.ID == app.appData.danRewardData.list.Count)//最后一个段位
        {
            Pro.transform.parent.gameObject.SetActive(false);
        }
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

    void OnRewardClick()
    {
        // Claims only when unclaimed and the rank is reached; any other click does nothing.
        if (!danRewardInfo.state && app.appData.userInfo.Dan >= danRewardInfo.config.ID)
        {
            new GetDanRewardCmd(app).Send(danRewardInfo).Then((v) =>
            {
                stage.AddSystem(new RewardSystem(v as RewardData));
                // Redraws from the same object, so whatever the command changed on it is shown.
                setData(danRewardInfo);
            });

        }
    }


    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        updateItem();
    }
}
