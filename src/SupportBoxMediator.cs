/*
 * Offers a chest for watching a rewarded video. Only a fully watched video closes this window and
 * opens a RewardSystem with one chest; the close button just removes the window.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// After a lost battle, a wooden chest to help the player on, for a rewarded video.
/// </summary>
public class SupportBoxMediator : BaseMediator
{
    /// <summary>
    /// Item id of the chest placed in the reward.
    /// </summary>
    private const int SUPPORT_CHEST = 2001;

    [SerializeField]
    private Button btnOpen;
    [SerializeField]
    private Button btnClose;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(btnOpen, OnOpenClick);
        app.touchSystem.Regist(btnClose, () => stage.RemoveBean(system));
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnOpenClick()
    {
        app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
        {
            // An unfinished video gives nothing and leaves this window open, so the player can try
            // again.
            if (!isOver)
            {
                return;
            }
            var reward = new RewardData();
            reward.rewardType = 1;
            reward.rewardList.Add(new RewardInfo { ItemId = SUPPORT_CHEST, Count = 1 });
            // This window is removed before the reward window is added.
            stage.RemoveBean(system);
            stage.AddSystem(new RewardSystem(reward));
        });
    }
}
