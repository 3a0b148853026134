/*
 * Opens the reward popup. The RewardData from the constructor is registered as system data before
 * the RewardUI prefab is instantiated, placed on the top layer and given to AddMediator, so
 * RewardMediator.DoInit can read it through systemData.
 */
using UnityEngine;

public class RewardSystem : BaseSystem
{
    private RewardData rewardData;
    public RewardSystem(RewardData _rewardData)
    {
        rewardData = _rewardData;
    }
    public override RSG.IPromise DoInit()
    {
        AddSystemData(rewardData);
        GameObject go=GameObject.Instantiate(app.assetSystem.LoadGameObject("Reward/Prefabs/RewardUI"));
        app.layerSystem.addToTopLayer(go.GetComponent<RectTransform>());
        AddMediator(go.GetComponent<RewardMediator>());
    
    return base.DoInit ();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }



}
