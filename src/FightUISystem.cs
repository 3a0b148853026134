using RSG;
using UnityEngine;

/// <summary>
/// The battle's screens: the broadcast of the start and the kills, the result screen, and the
/// rank-up panel the result asks for, over the FightUIData they share. They lie on the battle
/// scene's canvas and go with the scene.
/// </summary>
public class FightUISystem : BaseSystem
{
    private FightUIData fightUIData;

    public override IPromise DoInit()
    {
        fightUIData = new FightUIData();
        AddSystemData(fightUIData);
        AddMediator(AddView("Battle/UI/Broadcast/Broadcast").GetComponent<BroadcastMediator>());
        AddMediator(AddView("Battle/UI/BattleResult/BattleResult").GetComponent<BattleResultMediator>());
        fightUIData.regist(FightUIData.SHOW_UP_DAN_PANEL, OnShowUpDanPanel);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        fightUIData.unregist(FightUIData.SHOW_UP_DAN_PANEL, OnShowUpDanPanel);
        return base.DoStop();
    }

    private GameObject AddView(string path)
    {
        return Object.Instantiate(app.assetSystem.LoadGameObject(path), GameObject.Find("Canvas").transform);
    }

    private void OnShowUpDanPanel(object[] args)
    {
        AddMediator(AddView("Battle/UI/DanChange/DanChange").GetComponent<DanChangeMediator>());
    }
}
