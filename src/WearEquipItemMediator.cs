/*
 * Shows one equipment slot of the current role and whether a stronger item is available for it.
 * SetEquipData stores the slot and redraws it, and every ITEM_CHANGE event redraws it again until
 * DoStop unsubscribes. A click equips the stronger candidate when there is one; otherwise it opens
 * a description of the worn item.
 */
using UnityEngine;
using UnityEngine.UI;


public class WearEquipItemMediator : BaseMediator
{
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
    public Image Quality;
    public Image RedPoint;
    [SerializeField] private Text lvTxt;
    private EquipInfo equipInfo;

    /// <summary>
    /// The stronger candidate found by the last redraw, or null; the click handler equips it.
    /// </summary>
    private ItemInfo newItem;

    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnEquip, onEquipClick);


        app.appData.itemData.regist(ItemData.ITEM_CHANGE, OnEquipChange);

        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        app.appData.itemData.unregist(ItemData.ITEM_CHANGE, OnEquipChange);
        equipInfo = null;
        return base.DoStop();
    }

    public void SetEquipData(EquipInfo equipInfo)
    {
        this.equipInfo = equipInfo;
        OnEquipChange(null);
    }

    /// <summary>
    /// Requires equipInfo to be set, since its pos is read without a check; OnLanguageChange guards
    /// against the null that DoStop leaves.
    /// </summary>
    void OnEquipChange(object[] args)
    {
        newItem = null;
        var roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        var equipType = EquipInfo.GetTypeByPos(equipInfo.pos);
        var items = app.appData.itemData.GetEquipByTypeAndCareer(equipType, roleInfo.config.Career);

        // Sorts descending by fight so items[0] is the strongest candidate.
        items.Sort((a, b) => b.fight - a.fight);


        // A candidate is offered when the slot is empty or the strongest item beats the worn one.
        // A worn fight of 100 with candidates of 120 and 90 gives 120; a worn fight of 130 gives
        // none.
        if (items.Count > 0)
        {
            if (equipInfo.itemInfo == null || equipInfo.itemInfo.fight < items[0].fight)
            {
                newItem = items[0];
            }
        }

        
        RedPoint.gameObject.SetActive(newItem != null);

        // The red point and the highlighted button sprite both follow whether a candidate exists.
        var spriteName = newItem != null ? "no_light" : "no";

        btnEquip.GetComponent<Image>().sprite = app.assetSystem.LoadRoleAndEquipSpriteAsset(spriteName);

        if (equipInfo.itemInfo != null && equipInfo.itemInfo.config != null)
        {
            img_bg.gameObject.SetActive(true);
            Icon.gameObject.SetActive(true);
            Quality.gameObject.SetActive(true);
            lvTxt.text = "";
            // A level label appears only for non-weapon items above level 0.
            if (equipInfo.itemInfo.config.EquipType != EquipType.Weapon && equipInfo.itemInfo.level > 0)
            {
                lvTxt.text = string.Format(AppData.GetLangStr("lv"), equipInfo.itemInfo.level);
            }
            this.Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.itemInfo.config.Icon);
            this.Icon.SetNativeSize();
            // A quality of 0 or below falls back to the quality 1 background and frame.
            if (equipInfo.itemInfo.quality > 0)
            {
                this.img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(equipInfo.itemInfo.quality);
                this.Quality.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.itemInfo.quality);
            }
            else
            {
                this.img_bg.sprite = app.assetSystem.LoadItemQualityBgAsset(1);
                this.Quality.sprite = app.assetSystem.LoadItemQualityAsset(1);
            }
        }
        else
        {
            img_bg.gameObject.SetActive(false);
            Quality.gameObject.SetActive(false);
            Icon.gameObject.SetActive(false);
            lvTxt.text = "";
        }
    }
    void onEquipClick()
    {
        // A click during guide step 9 closes that step and sends its event before the normal
        // action runs.
        if (app.appData.guideData.isInStep(9))
        {
            app.appData.guideData.closeIndex = 9;
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("19", "1");
        }
        if (newItem != null)
        {
            // The ad check runs before the equip command is sent.
            ad();
            new EquipOnCmd(app).Send(newItem, app.appData.userInfo.roldId);
        }
        else
        {
            // An empty slot with nothing better to equip does nothing.
            if (equipInfo.itemInfo == null) return;
            var prefab = GameObject.Instantiate(app.assetSystem.LoadGameObject("RoleAndEquip/Prefabs/WinEquipDes"));
            app.layerSystem.addToUILayer(prefab.GetComponent<RectTransform>());
            var sm = prefab.GetComponent<EquipDesMediator>();           
            sm.itemInfo = equipInfo.itemInfo;
            system.AddMediator(sm);
        }
    }

    private void ad() 
    {
        // Never runs during the guide; otherwise the interstitial shows only while
        // AdCountInfo.AutoEquip is set, and AutoEquilpChange is called first.
        if (app.appData.guideData.isGuide) return;
        if (app.adSystem.AdCountInfo.AutoEquip)
        {
            app.adSystem.AdCountInfo.AutoEquilpChange();
            app.adSystem.ShowScreenInsertion(false);
        }
    }


    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        // Skipped when no slot is set, such as after DoStop has cleared it.
        if (equipInfo == null)
        {
            return;
        }
        OnEquipChange(null);
    }

}
