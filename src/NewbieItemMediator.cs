/*
 * One reward slot of the newbie equipment popup; NewbieEquipMediator fills its three images, and
 * the slot destroys its own object when stopped.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class NewbieItemMediator : BaseMediator
{
    public Image QualityBG;
    public Image Icon;
    public Image QualityName;
    public override IPromise DoInit()
    {
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
}
