/*
 * Shows the icon of the player's current dan, then removes itself from its system 4.6 seconds
 * after starting. Stopping applies addDan to the shared FightUIData, commits it and destroys the
 * object, so the dan change reaches the data when the panel closes.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DanChangeMediator : BaseMediator
{
    [SerializeField]
    private Image DanIcon;

    public override IPromise DoInit()
    {

        DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        DanIcon.overrideSprite = app.assetSystem.LoadDanIconAsset(danRewardInfo.config.Icon,false);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        Invoke("stop",4.6f);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        FightUIData fightUIData = systemData as FightUIData;
        fightUIData.addDan();
        fightUIData.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    void stop()
    {
        system.RemoveBean(this);
    }
}
