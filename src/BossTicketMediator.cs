/*
 * Offers a boss ticket in return for a rewarded video. The close button just removes the system.
 * The normal button plays the ad and, only when it was watched to the end, fetches the ticket
 * reward, opens a RewardSystem with it and then removes itself.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BossTicketMediator : BaseMediator {

    public Button BtnNormal;
    public Button BtnClose;
    public GameObject ImgAd;
    public override IPromise DoInit() {
        app.touchSystem.Regist(BtnNormal, BtnNormalClick);
        app.touchSystem.Regist(BtnClose, BtnCloseClick);
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        return base.DoInit();
    }

    public override IPromise DoStart() {
        return base.DoStart();
    }


    public override IPromise DoStop() {
        Destroy(gameObject);
        return base.DoStop();
    }

    void BtnCloseClick() {
        stage.RemoveBean(system);
    }
    void BtnNormalClick() {
        app.adSystem.PlayRewardedVideoAd(4, (isOver, adType) => {
            if (isOver) {
                app.cpsSystem.EventRequest("51016", "1");
                // GetBossTicketCmd resolves at once, so the reward screen is added before this
                // system is removed.
                new GetBossTicketCmd(app).Send().Then(rewardData => {
                    stage.AddSystem(new RewardSystem(rewardData as RewardData));
                    stage.RemoveBean(system);
                });
            }
        });
    }
}
