/*
 * Runs the equipment tab: the worn slots, a list of owned equipment filtered by type and role
 * career, the role's attribute panel, and one red point per slot. DoInit adds the worn-slot
 * mediators, pre-builds a pool of attribute rows, and hooks the toggles, buttons, item event and
 * role-selection event. currentRole is assigned only in OnSelectRoleChange, which runs on
 * SELECT_ROLE_CHANGE or from the left and right buttons. Assigning equipType rebuilds the list, so
 * item changes and role changes both reassign the current type to refresh it. EQUIP_CHANGE on any
 * worn slot recalculates attributes, refills the panel and redraws the red points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RSG;
using UnityEngine;
using UnityEngine.UI;
public class EquipMediator : BaseMediator
{
    public Button btnSale;
    public GameObject preEquipItem;
    public GameObject equipContent;
    public GameObject attributeContent;
    /// <summary>
    /// Worn-slot mediators; OnSelectRoleChange pairs them by index with currentRole.equipInfos, so
    /// their order must match that list.
    /// </summary>
    public List<WearEquipItemMediator> equips;
    public GameObject attributePrefab;
    public Text allZhandouli;
    private RectTransform equipAtrRectTra;
    public Button BtnAttribute1;
    public Button BtnAttribute2;
    public Toggle BtnWeapon;
    public Toggle BtnHelm;
    public Toggle BtnClothes;
    public Toggle BtnShoes;
    public Toggle BtnJewelry;
    /// <summary>
    /// One per worn slot, paired by index with currentRole.equipInfos in showRedPoint.
    /// </summary>
    [SerializeField] private List<GameObject> redPoints;
    /// <summary>
    /// Pool of 16 rows built once in InitAttribute; refreshes reuse and refill these rows instead
    /// of creating new ones.
    /// </summary>
    private List<EquipAttrItemMeditor> attributes = new List<EquipAttrItemMeditor>();
    /// <summary>
    /// The pool rows filled on the latest refresh, in display order; RefreshShowAttribute decides
    /// which of them are visible.
    /// </summary>
    private List<EquipAttrItemMeditor> usedAttributes = new List<EquipAttrItemMeditor>();


    /// <summary>
    /// Backing value for the equipType setter, kept so a refresh can reassign the same type.
    /// </summary>
    private EquipType _equipType = EquipType.Weapon;
    [SerializeField] private Button BtnLeft;
    [SerializeField] private Button BtnRight;
    /// <summary>
    /// False shows only the first four used rows; true shows all of them.
    /// </summary>
    private bool isShowAttribute = false;

    private RoleInfo currentRole;
    public override RSG.IPromise DoInit()
    {
        app.adSystem.AdCountInfo.RefreshAutoEquilp();
        InitWearEquip();
        InitAttribute();

        app.appData.itemData.regist(ItemData.ITEM_CHANGE, OnItemChange);
        // Only the toggle that turns on sets the type, so a tab switch rebuilds the list once and
        // not again when the old toggle turns off.
        BtnWeapon.onValueChanged.AddListener((bool v) => {
            if (v)
            {
                equipType = EquipType.Weapon;
            }
        });
        BtnHelm.onValueChanged.AddListener((bool v) => {
            if (v)
            {
                equipType = EquipType.Helm;
            }
        });
        BtnClothes.onValueChanged.AddListener((bool v) => {
            if (v)
            {
                equipType = EquipType.Clothes;
            }
        });
        BtnShoes.onValueChanged.AddListener((bool v) => {
            if (v)
            {
                equipType = EquipType.Shoes;
            }
        });
        BtnJewelry.onValueChanged.AddListener((bool v) => {
            if (v)
            {
                equipType = EquipType.Jewelry;
            }
        });
        app.touchSystem.Regist(BtnAttribute1, OnAttributeClick);
        app.touchSystem.Regist(BtnAttribute2, OnAttributeClick);
        app.touchSystem.Regist(btnSale, onSaleClick);
        app.touchSystem.Regist(BtnLeft, OnBtnLeftClick);
        app.touchSystem.Regist(BtnRight, OnBtnRightClick);
        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        return base.DoInit();
    }

    /// <summary>
    /// Each start returns to the collapsed attribute view with BtnAttribute1 showing.
    /// </summary>
    public override RSG.IPromise DoStart()
    {
        isShowAttribute = false;
        BtnAttribute1.gameObject.SetActive(true);
        BtnAttribute2.gameObject.SetActive(false);
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        // Undoes the EQUIP_CHANGE registrations made in OnSelectRoleChange and the item and
        // selection event hooks, then removes both row lists from the system before destroying the
        // object.
        for (int i = 0; i < currentRole.equipInfos.Count; i++)
        {
            currentRole.equipInfos[i].unregist(EquipInfo.EQUIP_CHANGE, OnEquipChange);
        }
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        app.appData.itemData.unregist(ItemData.ITEM_CHANGE, OnItemChange);
        system.RemoveBeans(attributes);
        attributes.Clear();
        system.RemoveBeans(usedAttributes);
        usedAttributes.Clear();
        Destroy(gameObject);
        return base.DoStop();
    }

    private void InitWearEquip()
    {
        for (int i = 0; i < equips.Count; i++)
        {
            system.AddMediator(equips[i]);
        }
    }

    private void InitAttribute()
    {
        // Rows are created hidden, and showAllAttributeContent fills them by row index, so it
        // relies on at most sixteen qualifying attributes.
        for (int i = 0; i < 16; i++)
        {
            GameObject exObj = GameObject.Instantiate(attributePrefab, attributeContent.transform);
            EquipAttrItemMeditor attr = exObj.GetComponent<EquipAttrItemMeditor>();
            system.AddMediator(attr);
            exObj.SetActive(false);
            attributes.Add(attr);
        }
    }

    /// <summary>
    /// Moves the EQUIP_CHANGE subscriptions from the old role to the role matching userInfo.roldId.
    /// It then binds each worn slot to the equip info at the same index, refreshes attributes and
    /// red points, and rebuilds the list for the kept type.
    /// </summary>
    private void OnSelectRoleChange(object[] obj)
    {
        if (currentRole != null)
        {
            for (int i = 0; i < currentRole.equipInfos.Count; i++)
            {
                currentRole.equipInfos[i].unregist(EquipInfo.EQUIP_CHANGE, OnEquipChange);
            }
        }

        currentRole = app.appData.roles.Find((r) => r.roleId == app.appData.userInfo.roldId);
        for (int i = 0; i < currentRole.equipInfos.Count; i++)
        {
            currentRole.equipInfos[i].regist(EquipInfo.EQUIP_CHANGE, OnEquipChange);
        }
        for (int i = 0; i < equips.Count; i++)
        {
            equips[i].SetEquipData(currentRole.equipInfos[i]);
        }
        OnEquipChange();
        equipType = _equipType;
    }

    private void OnItemChange(object[] obj)
    {
        equipType = _equipType;
    }

    /// <summary>
    /// Removes every list item mediator under equipContent, fetches the owned items of the new type
    /// for the role's career, sorts them by quality, and creates one EquipItemMediator per item.
    /// </summary>
    private EquipType equipType
    {
        set
        {
            _equipType = value;
            for (int i = 0; i < equipContent.transform.childCount; i++)
            {
                Transform trans = equipContent.transform.GetChild(i);
                system.RemoveBean(trans.GetComponent<EquipItemMediator>());
            }
            List<ItemInfo> list = app.appData.itemData.GetEquipByTypeAndCareer(_equipType, currentRole.config.Career);
            list.Sort((ItemInfo a, ItemInfo b) =>
            {
                // Subtraction comparer giving ascending order: qualities 3, 1, 2 are listed as 1,
                // 2, 3.
                return a.quality - b.quality;
            });
            for (int i = 0; i < list.Count; i++)
            {
                ItemInfo item = list[i];
                GameObject exObj = GameObject.Instantiate(preEquipItem, equipContent.transform);
                EquipItemMediator mediator = exObj.GetComponent<EquipItemMediator>();
                system.AddMediator(mediator);
                mediator.SetItemData(item);
            }
        }
    }

    private void OnEquipChange(params object[] args)
    {
        // Attributes are recalculated before the panel is filled, so the panel and the total show
        // the role's new values.
        AttributeUtils.RefreshAllAttribute(currentRole);
        showAllAttributeContent(currentRole);
        showRedPoint();
    }

    private void OnAttributeClick()
    {
        // Only one of the two attribute buttons is visible at a time, and each flips the view.
        isShowAttribute = !isShowAttribute;
        BtnAttribute1.gameObject.SetActive(!isShowAttribute);
        BtnAttribute2.gameObject.SetActive(isShowAttribute);
        RefreshShowAttribute();
    }

    void onSaleClick()
    {
        app.cpsSystem.EventRequest("15021", "1");
        // Opens a SaleSystem that shares this system's data.
        stage.AddSystem(new SaleSystem(), systemData);
    }

    /// <summary>
    /// In collapsed mode, rows at index 4 and above are hidden: with six used rows, rows 0 to 3
    /// show and rows 4 and 5 hide. The layout is rebuilt at once so the panel size follows.
    /// </summary>
    private void RefreshShowAttribute()
    {
        for (int i = 0; i < usedAttributes.Count; i++)
        {
            EquipAttrItemMeditor attr = usedAttributes[i];
            if (isShowAttribute)
            {
                attr.gameObject.SetActive(true);
            }
            else
            {
                if (i >= 4)
                {
                    attr.gameObject.SetActive(false);
                }
                else
                {
                    attr.gameObject.SetActive(true);
                }
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(attributeContent.GetComponent<RectTransform>());
    }

    private void showAllAttributeContent(RoleInfo role)
    {
        allZhandouli.text = "" + role.fight;
        usedAttributes.Clear();
        int row = 0;
        AttributeComponent attributeComponent = role.GetComponent<AttributeComponent>();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            BaseFloatAttribute floatAttribute = attributeComponent.attributes[i];
            // Attributes with icon 6, a zero value or show false are skipped, and row advances
            // only for accepted ones, so the filled rows are packed from the start of the pool.
            if (floatAttribute.show && floatAttribute.value != 0 && floatAttribute.icon != 6)
            {
                EquipAttrItemMeditor attr = attributes[row];
                if (floatAttribute.icon == 7)
                {
                    attr.SetAttribute(floatAttribute);
                }
                else if (floatAttribute.icon == 5)
                {
                    attr.SetAttribute(floatAttribute);
                }
                else
                {
                    attr.SetAttribute(floatAttribute);
                }
                usedAttributes.Add(attr);
                row++;
            }
        }

        // The placeholder goes into pool rows 3 and 4 regardless of how many rows were filled, so
        // with two used rows, row 2 stays unused and is hidden by the loop below.
        if (usedAttributes.Count <= 2)
        {
            // 如果数量太少，使用无属性来占位
            EquipAttrItemMeditor attr = attributes[3];
            BaseFloatAttribute floatAttribute = new BaseFloatAttribute(-1,-1,false);
            attr.SetAttribute(floatAttribute);
            usedAttributes.Add(attr);
            attr = attributes[4];
            attr.SetAttribute(floatAttribute);
            usedAttributes.Add(attr);
        }

        // Every pool row not in usedAttributes is hidden; RefreshShowAttribute then sets the
        // visibility of the used ones.
        for (int i = 0; i < attributes.Count; i++)
        {
            if (usedAttributes.IndexOf(attributes[i]) < 0)
            {
                attributes[i].gameObject.SetActive(false);
            }
        }

        RefreshShowAttribute();
    }

    /// <summary>
    /// Does nothing when selectRoleId is already the smallest configured role id. Otherwise it
    /// scans roles from the end for a role with status 2 or more and a lower id: with ids 1, 2, 3,
    /// statuses 2, 0, 2 and id 3 selected, id 2 is skipped and id 1 is chosen. It commits the
    /// selection, signals an item change, sends ChangeUseHeroCmd and calls OnSelectRoleChange
    /// directly.
    /// </summary>
    void OnBtnLeftClick() {
        if(app.appData.userInfo.selectRoleId > app.configData.roleConfig.Keys.Min()) {
            for (int i = app.appData.roles.Count - 1; i >= 0; i--) {
                RoleInfo role = app.appData.roles[i];
                if (role.status >= 2 && app.appData.userInfo.selectRoleId > role.roleId) {
                    app.appData.userInfo.selectRoleId = role.roleId;
                    app.appData.userInfo.commit();
                    app.appData.itemData.ItemChange();
                    app.appData.itemData.commit();
                    new ChangeUseHeroCmd(app).Send(role);
                    OnSelectRoleChange(null);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the left button: scans from the start for the first role with status 2 or more and a
    /// higher id, bounded by the largest configured role id.
    /// </summary>
    void OnBtnRightClick() {
        if (app.appData.userInfo.selectRoleId < app.configData.roleConfig.Keys.Max()) {
            for (int i = 0; i < app.appData.roles.Count; i++) {
                RoleInfo role = app.appData.roles[i];
                if (role.status >= 2 && app.appData.userInfo.selectRoleId < role.roleId) {
                    app.appData.userInfo.selectRoleId = role.roleId;
                    app.appData.userInfo.commit();
                    app.appData.itemData.ItemChange();
                    app.appData.itemData.commit();
                    new ChangeUseHeroCmd(app).Send(role);
                    OnSelectRoleChange(null);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// For each slot, gets the owned items of that slot's type for the role's career and lights the
    /// point when the slot is empty or its worn fight is below the best owned item. Worn 80 against
    /// a best of 95 lights it, while no owned items leaves it off even for an empty slot.
    /// </summary>
    private void showRedPoint()
    {
        ItemInfo maxItemInfo = null;
        for (int i = 0; i < redPoints.Count; i++)
        {
            maxItemInfo = null;
            EquipInfo info = currentRole.equipInfos[i];
            EquipType equipType = EquipInfo.GetTypeByPos(info.pos);
            List<ItemInfo> infos = app.appData.itemData.GetEquipByTypeAndCareer(equipType, currentRole.config.Career);
            infos.Sort((ItemInfo a, ItemInfo b) =>
            {
                // b minus a sorts by descending fight, so infos[0] holds the strongest candidate.
                return b.fight - a.fight;
            });
            if (infos.Count > 0)
            {
                if (info.itemInfo == null || info.itemInfo.fight < infos[0].fight) {
                    maxItemInfo = infos[0];
                }
            }
            redPoints[i].SetActive(maxItemInfo != null);
        }
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
    }
}
