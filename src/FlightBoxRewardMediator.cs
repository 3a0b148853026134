using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the flight box brings: a weapon box for the merge board, after a rewarded video.
/// </summary>
public class FlightBoxRewardMediator : BaseMediator
{
    private const int WEAPON_BOX = 1001;

    [SerializeField]
    private FlightBoxRewardItemMediator item;
    [SerializeField]
    private Button btnGet;
    [SerializeField]
    private Button btnClose;

    public override IPromise DoInit()
    {
        ItemConfig box = app.configData.itemConfig[WEAPON_BOX];
        item.ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(box.Icon);
        item.TextNum.text = "1";
        app.touchSystem.Regist(btnGet, OnGetClick);
        app.touchSystem.Regist(btnClose, () => system.RemoveBean(this));
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnGetClick()
    {
        SlotInfo slot = app.appData.mergeData.GetEmptySlot();
        if (slot == null)
        {
            app.tipsSystem.Show(AppData.languageData.GetString("comp_slotFull"));
            return;
        }
        app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
        {
            if (isOver && slot.propItemInfo == null)
            {
                slot.propItemInfo = new PropItemInfo(ItemType.Weapon_Box, WEAPON_BOX, 1);
                slot.propItemInfo.config = app.configData.itemConfig[WEAPON_BOX];
                slot.commit();
                new SaveMergeCmd(app).Send();
                system.RemoveBean(this);
            }
        });
    }
}
