using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the weapon of a level reached for the first time; closing it lets the board merge again.
/// </summary>
public class NewWeaponRewardMediator : BaseMediator
{
    [SerializeField]
    private Image weaponIcon;
    [SerializeField]
    private Text weaponName;
    [SerializeField]
    private Text weaponLevel;
    [SerializeField]
    private Button btnClose;

    public override IPromise DoInit()
    {
        var slot = (SlotInfo)systemData;
        weaponIcon.sprite = app.assetSystem.LoadItemIconAsset(slot.propItemInfo.config.Icon);
        weaponName.text = AppData.GetLangStr(slot.propItemInfo.config.Name);
        weaponLevel.text = (slot.propItemInfo.PropId - 10000).ToString();
        app.touchSystem.Regist(btnClose, OnCloseClick);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        app.appData.mergeData.isInNewWeaponShow = false;
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnCloseClick()
    {
        stage.RemoveBean(system);
    }
}
