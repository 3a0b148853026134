/*
 * Shows the current rank list for the career of the player's hero. On opening it sends
 * UpdateRankCmd, then reads the list of that career under the current rank type. It fills one text
 * row per entry and offers a one-time claim of the player's last reward.
 */
using System.Collections.Generic;
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The day's rank list of the hero in use's career, ranked as it opens, and the reward of the last
/// closed day, claimed once.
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
        // Sent before the list is read, so the rows below reflect whatever this command leaves in
        // rankData.
        new UpdateRankCmd(app).Send();
        var career = app.configData.roleConfig[app.appData.userInfo.roldId].Career;
        List<RankInfo> list = app.appData.rankData.rankByType[app.appData.rankData.RankType][career];
        // The player's entry is the one without a RankAIConfig; OnRewardClick sends it to
        // GetRankRewardCmd.
        playerInfo = list.Find(info => info.config == null);
        for (int i = 0; i < rankTxts.Length; i++)
        {
            // Rows past the end of the list are hidden; extra entries beyond the number of rows
            // are not shown.
            rankTxts[i].gameObject.SetActive(i < list.Count);
            if (i < list.Count)
            {
                rankTxts[i].text = list[i].Rank + " " + list[i].Name + " " + list[i].KillCount;
            }
        }
        // The button appears only when there is a last reward (id not 0) that is still unclaimed
        // (state 0).
        btnReward.gameObject.SetActive(playerInfo.LastRewardId != 0 && playerInfo.RewardState == 0);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnRewardClick()
    {
        new GetRankRewardCmd(app).Send(playerInfo);
        // Hidden at once so the same reward cannot be sent twice from this window.
        btnReward.gameObject.SetActive(false);
    }
}
