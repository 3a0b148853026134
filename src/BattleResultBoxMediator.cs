using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The box of the result screen: it shows how full battles have made it, and once full it opens
/// into its reward.
/// </summary>
public class BattleResultBoxMediator : BaseMediator
{
    [SerializeField]
    private Slider ExpSlider;
    [SerializeField]
    private Text ExpText;

    private FightUIData fightUIData;

    public override IPromise DoInit()
    {
        fightUIData = (FightUIData)systemData;
        fightUIData.regist(FightUIData.BOX_EXP_CHANGE, OnBoxExpChange);
        Show();
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        fightUIData.unregist(FightUIData.BOX_EXP_CHANGE, OnBoxExpChange);
        return base.DoStop();
    }

    private void Show()
    {
        var box = app.appData.battleResultBoxData;
        ExpSlider.maxValue = BattleResultBoxData.MAX_EXP;
        ExpSlider.value = box.exp;
        ExpText.text = box.exp + "/" + BattleResultBoxData.MAX_EXP;
    }

    /// <summary>
    /// A full box gives the reward of the chest item in game config 57 and starts filling again.
    /// </summary>
    private void OnBoxExpChange(object[] obj)
    {
        var box = app.appData.battleResultBoxData;
        if (box.IsFull())
        {
            box.exp -= BattleResultBoxData.MAX_EXP;
            new SaveBattleResultBoxDataCmd(app).Send();
            var reward = new RewardData();
            reward.rewardType = 1;
            reward.rewardList.Add(new RewardInfo { ItemId = app.configData.gameConfig[57].Value, Count = 1 });
            stage.AddSystem(new RewardSystem(reward));
        }
        Show();
    }
}
