/*
 * Shows a popup that offers a weapon for watching a rewarded video. DoInit takes the SlotInfo from
 * systemData and wires up the buttons. DoStart builds a copy of that slot holding the weapon two
 * levels below the current merge level and fills in the UI. After a completed ad, the copy is
 * committed, a MergeUpCmd is sent, the video box is flagged for refresh and the popup removes
 * itself.
 */
using System.Linq;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class VideoBoxRewardMediator : BaseMediator
{
    [SerializeField] private Text DescTxt;
    
    [SerializeField] private GameObject content;
    [SerializeField] private Button btnGetReward;
    [SerializeField] private Button btnClose;

    [SerializeField] private Text TxtContinue;
    [SerializeField] private Image ImgWeapon;
    [SerializeField] private Text TxtweaponName;
    public GameObject ImgAd;
    private SlotInfo _slotInfo;
    public override IPromise DoInit()
    {
        _slotInfo = (SlotInfo)systemData;

        app.touchSystem.Regist(btnGetReward,OnBtnGetRewardClick);
        app.touchSystem.Regist(btnClose, OnBtnCloseClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    { 
        setData(_slotInfo);
        UpdateUI();
        return base.DoStart();
    }

    public void setData(SlotInfo slotInfo)
    {
        // Builds a new SlotInfo so that the passed slot is untouched; only its index carries over.
        SlotInfo copySlotInfo = new SlotInfo();
        copySlotInfo.index = slotInfo.index;

        // For example, a MergeLevel of 7 gives id 10005, which is level 5.
        int propId = app.appData.mergeData.MergeLevel-2 +10000;
        PropItemInfo info = new PropItemInfo(ItemType.Equip,propId,1);
        copySlotInfo.propItemInfo =info;
        
        ItemConfig config = app.configData.itemConfig[copySlotInfo.propItemInfo.PropId];
        copySlotInfo.propItemInfo.PropId = propId;
        copySlotInfo.propItemInfo.config = app.configData.itemConfig[copySlotInfo.propItemInfo.PropId];
        copySlotInfo.time = 0;
        // From here on, the reward and the description use the copy.
        _slotInfo = copySlotInfo;

        // Creates a weapon record for this id if the player has none.
        if (app.appData.itemData.GetWeaponById(copySlotInfo.propItemInfo.PropId)==null)
        {
            ItemUtils.CreateItem(app,copySlotInfo.propItemInfo.PropId, 1, 0, 0);
        }
        
        config = app.configData.itemConfig.Values.ToList().Find(item => item.ID == copySlotInfo.propItemInfo.PropId);
        ImgWeapon.sprite = app.assetSystem.LoadItemIconAsset(config.Icon);
        TxtweaponName.text = AppData.GetLangStr(config.Name);
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
    }

    private void OnBtnGetRewardClick()
    {
        // The reward is applied only when the callback reports isOver; otherwise the popup stays
        // open.
        app.adSystem.PlayRewardedVideoAd(1,(isOver,adType) =>
        {
            if (isOver)
            {
                app.cpsSystem.EventRequest("100015", "1");
                _slotInfo.commit();
                new MergeUpCmd(app).Send(_slotInfo, false);
                app.appData.mergeData.isRefreshVideoBox = true;
                stage.RemoveBean(system);
            }
        });
    }

    private void OnBtnCloseClick()
    {
        stage.RemoveBean(system);
    }

    private void UpdateUI()
    {
        // Shows the same level number as the slot label, which is the item id minus 10000.
        DescTxt.text = string.Format(AppData.languageData.GetString("ad_getRightNow"), (_slotInfo.propItemInfo.PropId-10000));
    }
    
    public override IPromise DoStop()
    {
        // Destroys the popup's object when the popup stops.
        Destroy(gameObject);
        return base.DoStop();
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        UpdateUI();
    }
}
