/*
 * Renders one reward tile. SetData stores a RewardInfo and redraws it, and a language change
 * redraws it again once data exists. UpdateUI checks the role table first, so an ItemId found
 * there is drawn as a role icon with no count. Any other id must exist in the item table. Item
 * tiles show a formatted count, equipment shows a quality frame and level instead of a count, and
 * fragments show the config's quality plus a fragment marker.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItemMediator : BaseMediator {
    [SerializeField] private Image ImgBg;
    [SerializeField] private Image ImgIcon;
    [SerializeField] private Text TextNum;
    [SerializeField] private Image QualityBg;
    [SerializeField] private Image ImgQuality;
    [SerializeField] private Text lvTxt;
    [SerializeField] private GameObject Fragment;
    private RewardInfo rewardInfo;

    public override RSG.IPromise DoInit () {
        return base.DoInit ();
    }

    public override RSG.IPromise DoStart () {
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        return base.DoStop ();
    }

    public override void OnLanguageChange (object[] obj) {
        base.OnLanguageChange (obj);
        // Language events can arrive before SetData, and UpdateUI dereferences rewardInfo, so it
        // returns early here.
        if (rewardInfo == null) {
            return;
        }
        UpdateUI ();
    }

    public void SetData (RewardInfo value) {
        rewardInfo = value;
        UpdateUI ();
    }


    private void UpdateUI () {
        if (app.configData.roleConfig.ContainsKey (rewardInfo.ItemId)) {
            RoleConfig config = app.configData.roleConfig[rewardInfo.ItemId];
            ImgIcon.sprite=app.assetSystem.LoadRoleIconAsset( config.Icon );
            TextNum.text = "";
            isShowQualityBg (false);

        } else {
            isShowQualityBg (false);
            
            ItemConfig config = app.configData.itemConfig[rewardInfo.ItemId];
            ImgIcon.sprite = app.assetSystem.LoadItemIconAsset( config.Icon);
            // BigNumUtils formats the count with 2 as its second argument; the equipment branch
            // below clears this text again.
            TextNum.text = BigNumUtils.ToString (rewardInfo.Count, 2);

            
            if(config.Type == ItemType.Equip) {
                // Equipment takes its quality from the reward itself, while fragments take it from
                // their item config.
                QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset (rewardInfo.Quality);
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset (rewardInfo.Quality);
                isShowQualityBg (true);
                TextNum.text = "";
                if (rewardInfo.Level > 0) {
                   lvTxt.text = string.Format (AppData.GetLangStr ("lv"), rewardInfo.Level);
                } else {
                    lvTxt.text = "";
                }

            }else if(config.Type == ItemType.Fragment) {
                QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset (config.Quality);
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset (config.Quality);
                isShowQualityBg (true);
            }else {
                // Other items get a quality-1 frame sprite, but it stays hidden because the
                // quality visuals were switched off above.
                ImgQuality.sprite = app.assetSystem.LoadItemQualityAsset (1);
            }
            Fragment.SetActive(config.Type == ItemType.Fragment);
        }
        // Resizes the icon to the pixel size of whichever sprite was just loaded.
        ImgIcon.SetNativeSize ();
    }

    /// <summary>
    /// The quality frame and the plain background are mutually exclusive: showing one hides the
    /// other.
    /// </summary>
    private void isShowQualityBg (bool isShow) {
        QualityBg.gameObject.SetActive (isShow);
        ImgQuality.gameObject.SetActive (isShow);
        ImgBg.gameObject.SetActive(!isShow);
    }

}
