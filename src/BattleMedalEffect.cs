/*
 * Shows the player's current dan icon, its translated dan name and the star count, redrawn
 * whenever the fight UI data reports a dan or star change. It listens from DoInit until DoStop and
 * draws once at init. It reads the values from the user info and dan reward data, not from the
 * event. The static getters return fixed durations: 1.5 seconds for a dan change and 1 second for
 * a star change, up or down.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The dan medal of the result screen: the player's dan icon and stars, which change as the
/// result plays. The Get*Time helpers give how long each change plays.
/// </summary>
public class BattleMedalEffect : BaseMediator
{
    private const float ADD_DAN_TIME = 1.5f;
    private const float ADD_STAR_TIME = 1f;
    private const float REMOVE_DAN_TIME = 1.5f;
    private const float REMOVE_STAR_TIME = 1f;

    [SerializeField]
    private Image DanIcon;
    [SerializeField]
    private Text DanName;
    [SerializeField]
    private Text StarText;

    private FightUIData fightUIData;

    public static float GetAddDanTime()
    {
        return ADD_DAN_TIME;
    }

    public static float GetAddStartTime()
    {
        return ADD_STAR_TIME;
    }

    public static float GetRemoveDanTime()
    {
        return REMOVE_DAN_TIME;
    }

    public static float GetRemoveStartTime()
    {
        return REMOVE_STAR_TIME;
    }

    public override IPromise DoInit()
    {
        // systemData must be the owning system's FightUIData; otherwise the cast throws.
        fightUIData = (FightUIData)systemData;
        fightUIData.regist(FightUIData.DAN_CHANGE, OnChange);
        fightUIData.regist(FightUIData.STAR_CHANGE, OnChange);
        // Draws the current state at once, without waiting for a change event.
        OnChange(null);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        // Unregisters the same handler, so a stopped medal no longer redraws.
        fightUIData.unregist(FightUIData.DAN_CHANGE, OnChange);
        fightUIData.unregist(FightUIData.STAR_CHANGE, OnChange);
        return base.DoStop();
    }

    private void OnChange(object[] obj)
    {
        // For example, Dan 3 with DanStar 2 and a config Star of 5 shows "2/5".
        var info = app.appData.danRewardData.GetDanRewardInfoById(app.appData.userInfo.Dan);
        DanIcon.overrideSprite = app.assetSystem.LoadDanIconAsset(info.config.Icon);
        DanName.text = AppData.GetLangStr(info.config.Name);
        StarText.text = app.appData.userInfo.DanStar + "/" + info.config.Star;
    }
}
