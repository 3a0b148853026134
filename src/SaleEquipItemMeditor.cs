/*
 * Draws one equipment tile in a selection grid and toggles its selection on click. All tiles share
 * the RoleAndEquipData taken from the system's data. Both SetEquipData and the click handler set
 * the tick mark from whether this item is in its selectedList.
 */
using UnityEngine;
using UnityEngine.UI;

public class SaleEquipItemMeditor : BaseMediator
{
    [SerializeField] private Text lvTxt;
    public Button btnEquip;
    public Image Icon;
    public Image img_bg;
  
    public Image img_quality;
    public Image img_selected;

    private ItemInfo equipInfo;
    private RoleAndEquipData roleAndEquipData;

    public override RSG.IPromise DoInit()
    {
        roleAndEquipData = (RoleAndEquipData) system.systemData;
        app.touchSystem.Regist(btnEquip, onEquipClick);
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    public void SetEquipData(ItemInfo eInfo)
    {
        equipInfo = eInfo;
        img_selected.gameObject.SetActive(roleAndEquipData.selectedList.IndexOf(equipInfo) >= 0);
        Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.config.Icon);
        Icon.SetNativeSize();
        img_bg.sprite=app.assetSystem.LoadItemQualityBgAsset(equipInfo.quality);
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Language changes can arrive before SetEquipData, when there is no item yet.
        if (equipInfo == null)
        {
            return;
        }

        lvTxt.text = "";
        // The quality frame is hidden when quality is 0 or below, and the level label stays empty
        // unless the level is above 0.
        if (equipInfo.quality>0)
        {
            img_quality.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.quality);
            img_quality.gameObject.SetActive(true);
        }else
        {
            img_quality.gameObject.SetActive(false);
        }

        if (equipInfo.level>0)
        {
            lvTxt.text = string.Format(AppData.GetLangStr("lv"), equipInfo.level);
        }
    }

    private void onEquipClick()
    {
        if (equipInfo == null)
        {
            return;
        }

        // Select decides how selectedList changes, and commit runs before the tick is re-read from
        // the list.
        roleAndEquipData.Select(equipInfo);
        roleAndEquipData.commit();
        img_selected.gameObject.SetActive(roleAndEquipData.selectedList.IndexOf(equipInfo) >= 0);
    }

    public override void OnLanguageChange (object[] obj) {
        base.OnLanguageChange (obj);
        UpdateUI ();
    }
}
