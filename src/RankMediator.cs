using System;
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's rank list of the hero in use's career. When the day's list closes, each of the
/// player's entries keeps the reward of its place, to be claimed once, and a new day begins.
/// </summary>
public class RankMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnReward;
    [SerializeField]
    private Text[] rankTxts;

    private RankInfo playerInfo;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, () => stage.RemoveBean(system));
        app.touchSystem.Regist(btnReward, OnRewardClick);
        CloseDay();
        var career = app.configData.roleConfig[app.appData.userInfo.roldId].Career;
        List<RankInfo> list = app.appData.rankData.rankByType[app.appData.rankData.RankType][career];
        playerInfo = list.Find(info => info.config == null);
        playerInfo.KillCount = app.appData.rankData.TodayKill[career];
        playerInfo.WinCount = app.appData.rankData.TodayWin[career];
        list.Sort((a, b) => b.KillCount - a.KillCount);
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Rank = i + 1;
            list[i].commit();
        }
        for (int i = 0; i < rankTxts.Length; i++)
        {
            rankTxts[i].gameObject.SetActive(i < list.Count);
            if (i < list.Count)
            {
                rankTxts[i].text = list[i].Rank + " " + list[i].Name + " " + list[i].KillCount;
            }
        }
        btnReward.gameObject.SetActive(playerInfo.LastRewardId != 0 && playerInfo.RewardState == 0);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void CloseDay()
    {
        var rankData = app.appData.rankData;
        if (DateTime.Now < rankData.RewardTime)
        {
            return;
        }
        foreach (var lists in rankData.rankByType.Values)
        {
            foreach (var list in lists.Values)
            {
                var player = list.Find(info => info.config == null);
                player.LastRewardId = player.PreviewReward;
                player.RewardState = 0;
                player.commit();
            }
        }
        rankData.RankTime = DateTime.Now.Date;
        rankData.RewardTime = rankData.RankTime + TimeSpan.FromMinutes(app.configData.gameConfig[66].Value);
        foreach (CareerType career in Enum.GetValues(typeof(CareerType)))
        {
            rankData.TodayKill[career] = 0;
            rankData.TodayWin[career] = 0;
        }
        new SaveRankDataCmd(app).Send();
    }

    private void OnRewardClick()
    {
        new GetRankRewardCmd(app).Send(playerInfo);
        btnReward.gameObject.SetActive(false);
    }
}
