/*
 * Shows a detail window for one equipment item and lets the player put it on or take it off. The
 * caller assigns itemInfo before adding the mediator, because DoInit reads it to fill the icon,
 * quality, level, power and name, and to build one attribute row per shown non-zero attribute. The
 * use button's label and visibility depend on the item's state flag, whether it is a weapon, and
 * the current role's career. Clicking use sends an equip or unequip command and then closes the
 * window. Closing removes this mediator, and its DoStop removes the attribute row mediators and
 * destroys the window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class EquipDesMediator : BaseMediator
{
    public Button btnUse;
    public Button btnClose;
    public Image ItemBg;
    public Image icon;
    public Image quality;
    public Text equipName;
    public Text zhandouli;
    public Text qualityName;
    public Text Operate;
    public GameObject attributeContent;
    public GameObject attributePrefab;
    [SerializeField] private Text lvTxt;
    public ItemInfo itemInfo;
    /// <summary>
    /// Row mediators created by AddBaseSkill, kept so DoStop can remove them from the system before
    /// the window is destroyed.
    /// </summary>
    private List<EquipAttrItemMeditor> equipAttrItems = new List<EquipAttrItemMeditor>();
    private RoleAndEquipData roleAndEquipData;
    /// <summary>
    /// UpdateUI and AddBaseSkill both dereference itemInfo, so it must be assigned before the
    /// system initialises this mediator.
    /// </summary>
    public override RSG.IPromise DoInit()
    {
        roleAndEquipData = (RoleAndEquipData)systemData;
        app.touchSystem.Regist(btnUse, onUseClick);
        app.touchSystem.Regist(btnClose, onCloseClick);
        UpdateUI();
        AddBaseSkill();
        return base.DoInit();
    }

    private void UpdateUI()
    {
        // The role whose id matches userInfo.roldId; its career decides whether an item whose
        // state is false may be put on.
        RoleInfo roleInfo = app.appData.roles.Find((r) => r.roleId == app.appData.userInfo.roldId);
        // With state true, a weapon gets no button, so it cannot be taken off from this window;
        // any other type shows the off label.
        if (itemInfo.state)
        {
            if (itemInfo.config.EquipType == EquipType.Weapon)
            {
                btnUse.gameObject.SetActive(false);
            }
            else
            {
                Operate.text = AppData.GetLangStr("equipDes_off");
                btnUse.gameObject.SetActive(true);
            }
        }
        else if (!ItemInfo.IsCareerWeapon(itemInfo, roleInfo.config.Career))
        {
            btnUse.gameObject.SetActive(false);
        }
        else
        {
            Operate.text = AppData.GetLangStr("equipDes_on");
            btnUse.gameObject.SetActive(true);
        }

        icon.sprite = app.assetSystem.LoadItemIconAsset(itemInfo.config.Icon);
        icon.SetNativeSize();
        ItemBg.sprite = app.assetSystem.LoadItemQualityBgAsset(itemInfo.quality);
        quality.sprite = app.assetSystem.LoadItemQualityAsset(itemInfo.quality);
        qualityName.text = itemInfo.GetQualityName();
        // Level text shows only for non-weapons above level 0; level 3 formats the lv string with
        // 3, while a weapon or a level 0 item gets an empty string.
        if (itemInfo.config.EquipType != EquipType.Weapon && itemInfo.level > 0)
        {
            lvTxt.text = string.Format(AppData.GetLangStr("lv"),itemInfo.level);
        }
        else
        {
            lvTxt.text = "";

        }
        SetAllGrade();
    }

    /// <summary>
    /// Only UpdateUI runs here, so attribute rows are not rebuilt; the null check skips the refresh
    /// when the event arrives before itemInfo is set.
    /// </summary>
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        if (itemInfo == null)
        {
            return;
        }
        UpdateUI();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }


    public void SetAllGrade()
    {
        zhandouli.text = string.Format(AppData.GetLangStr("equipDes_power"),itemInfo.fight);
        equipName.text = AppData.GetLangStr(itemInfo.config.Name);
    }

    /// <summary>
    /// Walks the item's AttributeComponent and instantiates one row under attributeContent per
    /// attribute that is shown and non-zero; attributes with values 5, 0 and 12 yield two rows.
    /// Each row is registered with the system before SetAttribute fills it.
    /// </summary>
    public void AddBaseSkill()
    {
        AttributeComponent attributeComponent = itemInfo.GetComponent<AttributeComponent>();
        for (int i = 0; i < attributeComponent.attributes.Count; i++)
        {
            BaseFloatAttribute floatAttribute = attributeComponent.attributes[i];
            if (floatAttribute.value != 0 && floatAttribute.show)
            {
                GameObject exObj = GameObject.Instantiate(attributePrefab, attributeContent.transform);
                EquipAttrItemMeditor attr = exObj.GetComponent<EquipAttrItemMeditor>();
                equipAttrItems.Add(attr);
                system.AddMediator(attr);
                attr.SetAttribute(floatAttribute);
            }
        }
    }

    public override RSG.IPromise DoStop()
    {
        system.RemoveBeans(equipAttrItems);
        equipAttrItems.Clear();
        Destroy(gameObject);
        return base.DoStop();
    }

    /// <summary>
    /// With state true, a non-weapon is unequipped and a weapon sends nothing; otherwise the item
    /// is equipped on role userInfo.roldId. Every path closes the window.
    /// </summary>
    void onUseClick()
    {
        if (itemInfo.state)
        {
            if (itemInfo.config.EquipType != EquipType.Weapon)
            {
                new EquipOffCmd(app).Send(itemInfo);
            }
        }
        else
        {
            new EquipOnCmd(app).Send(itemInfo, app.appData.userInfo.roldId);
        }
        onCloseClick();
    }

    void onCloseClick()
    {
        system.RemoveBean(this);
    }

}
