/*
 * Row i of the prefab shows levelRewardData.list[i], and rows past the list's end are hidden.
 * Refresh draws from the data, and Claim checks the level and the claim flags. Pay commits the
 * info, saves it, redraws and opens a RewardSystem. The normal reward sets state, and the video
 * reward sets state2 only after the ad reports it finished.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rewards of the player's levels, a row each from level 1: a level reached pays its reward
/// once, and once more after a rewarded video.
/// </summary>
public class LevelRewardMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Text[] lvTxts;
    [SerializeField]
    private Button[] btnClaims;
    [SerializeField]
    private Button[] btnAdClaims;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, () => stage.RemoveBean(system));
        for (int i = 0; i < lvTxts.Length; i++)
        {
            int index = i;
            app.touchSystem.Regist(btnClaims[i], () => Claim(index, false));
            app.touchSystem.Regist(btnAdClaims[i], () => Claim(index, true));
        }
        Refresh();
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void Refresh()
    {
        var list = app.appData.levelRewardData.list;
        for (int i = 0; i < lvTxts.Length; i++)
        {
            bool shown = i < list.Count;
            lvTxts[i].gameObject.SetActive(shown);
            // The && leaves list[i] unread for rows past the list's end, and a paid reward hides
            // its button.
            btnClaims[i].gameObject.SetActive(shown && !list[i].state);
            btnAdClaims[i].gameObject.SetActive(shown && !list[i].state2);
            if (shown)
            {
                // A level not yet reached still shows its buttons, greyed out.
                bool reached = list[i].ID <= app.appData.userInfo.level;
                lvTxts[i].text = string.Format(AppData.GetLangStr("lv"), list[i].ID);
                btnClaims[i].interactable = reached;
                btnAdClaims[i].interactable = reached;
            }
        }
    }

    private void Claim(int index, bool byVideo)
    {
        var info = app.appData.levelRewardData.list[index];
        // Refuses a level above the player's or a reward already paid, so a row with ID 5 returns
        // at level 4.
        if (info.ID > app.appData.userInfo.level || (byVideo ? info.state2 : info.state))
        {
            return;
        }
        if (byVideo)
        {
            app.adSystem.PlayRewardedVideoAd(3, (isOver, adType) =>
            {
                // state2 is read again inside the callback, so a second finished ad for the same
                // row pays nothing.
                if (isOver && !info.state2)
                {
                    info.state2 = true;
                    Pay(info);
                }
            });
        }
        else
        {
            info.state = true;
            Pay(info);
        }
    }

    private void Pay(LevelRewardInfo info)
    {
        info.commit();
        new SaveLevelRewardCmd(app).Send();
        Refresh();
        var reward = new RewardData();
        reward.rewardType = 1;
        // Items and Nums pair by index, so Nums needs at least as many entries as Items.
        for (int i = 0; i < info.config.Items.Count; i++)
        {
            reward.rewardList.Add(new RewardInfo { ItemId = info.config.Items[i], Count = info.config.Nums[i] });
        }
        stage.AddSystem(new RewardSystem(reward));
    }
}
