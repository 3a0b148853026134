/*
 * Draws one slot in an equipment list and keeps it in step with its item. SetItemData moves the
 * STATE_CHANGE subscription to the new item and redraws. DoStop drops that subscription before
 * destroying the object, so a stopped slot receives no more events. The red point marks an item
 * whose power beats what the current role has for that type, and clicking opens the detail window
 * for the item.
 */
using UnityEngine;
using UnityEngine.UI;
public class EquipItemMediator : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image img_quality;
    public Image img_selected;
    public GameObject RedPoint;
    public GameObject use;
    [SerializeField] private Text lvTxt;
    /// <summary>
    /// Null until SetItemData runs; updateItem, DoStop and the click handler check for that.
    /// </summary>
    private ItemInfo itemInfo;
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnEquip, onEquipClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        if (itemInfo != null)
        {
            itemInfo.unregist(ItemInfo.STATE_CHANGE, updateItem);
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// Unregistering from the previous item first keeps one slot from reacting to two items.
    /// </summary>
    public void SetItemData(ItemInfo eInfo)
    {
        if (itemInfo != null)
        {
            itemInfo.unregist(ItemInfo.STATE_CHANGE, updateItem);
        }
        itemInfo = eInfo;
        itemInfo.regist(ItemInfo.STATE_CHANGE, updateItem);
        updateItem();
    }

    public void updateItem(params object[] args)
    {
        // An empty slot hides the icon and use marker and shows the quality 1 background and
        // frame.
        if (itemInfo == null)
        {
            use.SetActive(false);
            Icon.gameObject.SetActive(false);
            lvTxt.text = "";
            img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(1);
            img_quality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            return;
        }
        Icon.gameObject.SetActive(true);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        Icon.SetNativeSize();
        img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemInfo.quality);
        img_quality.sprite = app.assetSystem.LoadItemQualityAsset(itemInfo.quality);
        if (itemInfo.config.EquipType != EquipType.Weapon && itemInfo.level > 0)
        {
            lvTxt.text = string.Format(AppData.GetLangStr("lv"),itemInfo.level);
        }

        // The use marker mirrors the item's state flag.
        use.SetActive(itemInfo.state);
        RoleInfo role = app.appData.roles.Find((r) => r.roleId == app.appData.userInfo.roldId);
        // The red point shows when the equip info returned for this type holds no item or its item
        // has lower fight: worn 120 against this 150 shows it, while 150 against 150 does not.
        EquipInfo equipped = role.GetMaxFightByType(itemInfo.config.EquipType);
        bool isRedFlag = false;
        if (equipped.itemInfo == null)
        {
            isRedFlag = true;
        }
        else
        {
            isRedFlag = equipped.itemInfo.fight < itemInfo.fight;
        }
        RedPoint.SetActive(isRedFlag);
    }

    private void onEquipClick()
    {
        if (itemInfo == null)
        {
            return;
        }
        // The detail window reads itemInfo in its DoInit, so itemInfo is set before AddMediator.
        GameObject exObj = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinEquipDes"));
        app.layerSystem.addToUILayer(exObj.GetComponent<RectTransform>());
        EquipDesMediator mediator = exObj.GetComponent<EquipDesMediator>();
        mediator.itemInfo = itemInfo;
        system.AddMediator(mediator);
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        updateItem();
    }
}
