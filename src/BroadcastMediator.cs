/*
 * Shows the battle start animation and kill-count banners for the player's hero. The start
 * animation runs for 3 seconds, after which it records the battle start time and switches the
 * state to Fight. Kill changes swap in a kill banner that hides itself 3 seconds after the latest
 * kill.
 */
using System;
using DragonBones;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class BroadcastMediator : BaseMediator
{
    public Image BroadCast;

    BattleData battleData;
    CurrentAttributeComponent currentAttributeComponent;

    DG.Tweening.Sequence getSkillImgTween;

    [SerializeField]
    private UnityArmatureComponent kaizhan;
    [SerializeField]
    private UnityArmatureComponent UpDan;

    public override IPromise DoInit()
    {
        battleData = (BattleData) stageData;
        BroadCast.gameObject.SetActive(false);
        currentAttributeComponent =
            battleData.playerInfo.GetComponent<CurrentAttributeComponent>();
        currentAttributeComponent.regist(CurrentAttributeComponent.KILL_COUNT_CHANGE, OnKill);
        battleData.regist(BattleData.SHOW_START, showBattle);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Cancels a pending hide so it cannot fire after the mediator stops.
        CancelInvoke();
        currentAttributeComponent.unregist(CurrentAttributeComponent.KILL_COUNT_CHANGE, OnKill);
        battleData.unregist(BattleData.SHOW_START, showBattle);
        return base.DoStop();
    }

    void showBattle(object[] args)
    {
        if(!battleData.trialAllSkill)
        {
            app.adSystem.ShowScreenInsertion(false);
        }
       GameObject go = kaizhan.gameObject;
        if(battleData.battleType == BattleType.Single)
        {
            DanRewardInfo danRewardInfo = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
            // In Single battles the dan-up animation replaces the normal one when the player
            // already holds the dan's top star.
            go = danRewardInfo.config.Star == app.appData.userInfo.DanStar ?  UpDan.gameObject : kaizhan.gameObject;
        }

        go.SetActive(true);
        app.updateSystem.regist(new DelayAction(3f, () => {
            // BattleResultMediator reads startTime to bucket the battle length.
            battleData.startTime = DateTime.Now;
            battleData.state = GameState.Fight;
            battleData.commit();
            //动画完成
            go.SetActive(false);
        }));
    }

    private void OnKill(object[] obj)
    {
        // Counts above 10 use the kill10 sprite.
        int kills = Math.Min(currentAttributeComponent.killCount, 10);
        BroadCast.overrideSprite = app.assetSystem.LoadBattleTipsAsset("kill" + kills);
        showBroadCast();
    }

    private void showBroadCast()
    {
        BroadCast.SetNativeSize();
        // Cancelling the pending hide restarts the 3 second timer on every kill.
        CancelInvoke("hide");
        BroadCast.gameObject.SetActive(true);
        Invoke("hide", 3f);
    }

    private void hide()
    {
        BroadCast.gameObject.SetActive(false);
    }
}
