/*
 * Opens the battle mode screen on the UI layer and decides whether the mode is still locked.
 */
using UnityEngine;



public class BattleModelSystem : BaseSystem
{
    public override RSG.IPromise DoInit()
    {
        GameObject prefab = app.assetSystem.LoadGameObject("BattleModel/Prefabs/BattleModel");
        prefab = Object.Instantiate(prefab);
        app.layerSystem.addToUILayer(prefab.GetComponent<RectTransform>());
        this.AddMediator(prefab.GetComponent<BattleModelMediator>());
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {

        return base.DoStop();
    }

    public static bool Lock(GameApp app)
    {
        if (app.appData.guideData.isGuide) {
            return true;
        }
        string last = app.localStorageSystem.GetString("first_login_time");

        // The mode is locked during the guide; otherwise it stays locked while the day count
        // between now and the stored first-login ticks is below game config entry 79 minus 1, so
        // with a value of 3 it unlocks once the count reaches 2.
        int days = Utils.HasDay(System.DateTime.Now,new System.DateTime(long.Parse(last)), 0, 0, 0);
        return days < app.configData.gameConfig[79].Value - 1;
    }
    public static bool UnLock(GameApp app)
    {
        return !Lock(app);
    }
}
