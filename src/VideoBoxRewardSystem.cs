/*
 * Opens the video box reward popup for one slot. DoInit stores the slot as system data,
 * instantiates the VideoBoxReward prefab on the UI layer and registers its mediator. Start and
 * stop only defer to the base class.
 */
using RSG;
using UnityEngine;

/// <summary>
/// 新武器箱子奖励
/// </summary>
public class VideoBoxRewardSystem: BaseSystem
{
    private SlotInfo slotInfo;

    public VideoBoxRewardSystem(SlotInfo _slotInfo)
    {
        slotInfo = _slotInfo;
    }
    
    public override IPromise DoInit()
    {
        this.AddSystemData(slotInfo);
        var item = app.assetSystem.LoadGameObject("WeapCompound/Prefabs/VideoBoxReward");
        item = Instantiate(item);
        var mediator = item.GetComponent<VideoBoxRewardMediator>();
        app.layerSystem.addToUILayer(item.GetComponent<RectTransform>());
        this.AddMediator(mediator);


        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        return base.DoStop();
    }
}
