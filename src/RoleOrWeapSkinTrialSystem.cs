/*
 * Hosts the trial offer panel and decides what it offers. IsTrial rolls whether to offer a trial
 * at all, and getTrialConfig picks a candidate by weight. The panel prefab goes on the UI layer
 * with its mediator, which reads the trial data from the system data.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoleOrWeapSkinTrialSystem : BaseSystem
{
    public override RSG.IPromise DoInit () {
        GameObject go = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleOrWeapSkinTrial/Prefabs/RoleOrWeapSkinTrial"));
        app.layerSystem.addToUILayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<RoleOrWeapSkinTrialMediator>());
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
        app.adSystem.ShowScreenInsertion(false);
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        return base.DoStop ();
    }

    /// <summary>
    /// Candidates must match the selected role's career. Role trials are dropped when that role's
    /// status is above 0, and skin trials when the skin's state is non-zero. Returns null when
    /// nothing qualifies; otherwise CalcWeightSection chooses among the candidates using each
    /// config's Weight.
    /// </summary>
    public static TrialConfig getTrialConfig(GameApp app) {
        RoleInfo _roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        //取所有试用配置符合当前角色的配置
        Dictionary<TrialConfig, int> weightDic = new Dictionary<TrialConfig, int>();
        foreach (var item in app.configData.trialConfigs)
        {
            if (item.Value.Career == (int)_roleInfo.config.Career){
                if (item.Value.ItemType==2 && app.appData.roles.Find(r => r.roleId == item.Value.Id).status > 0){
                    continue;
                }
                if (item.Value.ItemType == 1 && app.appData.weaponSkinData.GetSkinById(app, item.Value.Id).state != 0 )
                {
                    continue;
                }
                weightDic.Add(item.Value, item.Value.Weight);
            }
        }
        
        TrialConfig trialConfig = null;
        if (weightDic.Count > 0)
        {
            trialConfig = Utils.CalcWeightSection<TrialConfig>(weightDic);
        }

        return trialConfig;
    }

    internal static bool IsTrial(GameApp app) {
        // Range(1, 101) gives 1..100 inclusive. Example: config value 30 gives a 30% chance.
        int weight = UnityEngine.Random.Range(1, 101);
        return weight <= app.configData.gameConfig[65].Value;
    }
}
