using System;
using System.Collections.Generic;
using RSG;

/// <summary>
/// Ranks the lists of the current rank type by it, the player's entries holding the day's kills
/// and wins, each entry with the preview reward of its place. Once the day's reward time has
/// passed, the day closes: each of the player's entries keeps the reward of its place, to be
/// claimed once, and a new day begins. Registered to check the reward time every second.
/// </summary>
public class UpdateRankCmd : MsgCmd, UpdateAble
{
    public UpdateRankCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        RankData rankData = app.appData.rankData;
        Rank();
        if (DateTime.Now >= rankData.RewardTime)
        {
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
            Rank();
        }
        new SaveRankDataCmd(app).Send();
        return Promise<object>.Resolved(null);
    }

    private void Rank()
    {
        RankData rankData = app.appData.rankData;
        foreach (var pair in rankData.rankByType[rankData.RankType])
        {
            List<RankInfo> list = pair.Value;
            RankInfo player = list.Find(info => info.config == null);
            player.KillCount = rankData.TodayKill[pair.Key];
            player.WinCount = rankData.TodayWin[pair.Key];
            list.Sort((a, b) => rankData.RankType == RankType.Kill ? b.KillCount - a.KillCount : b.WinCount - a.WinCount);
            for (int i = 0; i < list.Count; i++)
            {
                int rank = i + 1;
                RankRewardConfig cfg = app.configData.rankRewardConfigs.Find(c => c.Type == rankData.RankType && c.Career == pair.Key && c.Rank == rank);
                list[i].Rank = rank;
                list[i].PreviewReward = cfg == null ? 0 : cfg.ID;
                list[i].commit();
            }
        }
    }

    public void frameUpdate(float delta)
    {
    }

    public void secondUpdate()
    {
        if (DateTime.Now >= app.appData.rankData.RewardTime)
        {
            Send();
        }
    }
}
