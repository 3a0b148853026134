/*
 * Shows an offer to try a role or weapon skin in the next battle. RoleOrWeapSkinTrialData carries
 * the chosen TrialConfig and battle type. DoInit reads it and fills the panel for a role (ItemType
 * 2) or a weapon skin (any other value), including the visible non-zero attributes. Watching a
 * full rewarded video adds one fragment for the trial target, records it in the battle loading
 * data and starts the battle; closing starts the battle without a trial. Both paths go through
 * battle(), which runs BattleLoadingStage with the shared battleLoadingData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class RoleOrWeapSkinTrialData : IData {
    public TrialConfig trialconfig;
    public int type;
    public BattleType battleType;

    public RoleOrWeapSkinTrialData (TrialConfig config, BattleType battleType) {
        trialconfig = config;
        // type copies the config's ItemType. OnBtnUseClick branches on it, while the view branches
        // on _trialType, which DoInit copies from the same field.
        this.type = trialconfig.ItemType;
        this.battleType = battleType;
    }
}

public class RoleOrWeapSkinTrialMediator : BaseMediator {
    [SerializeField] private Text title;
    [SerializeField] private Button BtnClose;
    [SerializeField] private Button BtnUse;
    [SerializeField] private Image IconBg;
    [SerializeField] private Image Icon;
    [SerializeField] private Image qualityImg;
    [SerializeField] private Text Name;
    [SerializeField] private Text descTxt;
    [SerializeField] private GameObject progress;
    [SerializeField] private Text progressTxt;
    [SerializeField] private Slider progressSlider;
    [SerializeField] private Transform attributeContent;
    [SerializeField] private GameObject preAttrItem;
    public GameObject ImgAd;
    private RoleInfo _roleInfo;
    private RoleOrWeapSkinTrialData trialData;
    /// <summary>
    /// Filled in step by step: the battle type in DoInit, and the trial hero or skin only after a
    /// completed video. battle() then passes it to the loading stage.
    /// </summary>
    private BattleLoadingData battleLoadingData = new BattleLoadingData();
    // 1： 武器 2： 角色
    private int _trialType=1;
    public override RSG.IPromise DoInit () { 
        trialData = systemData as RoleOrWeapSkinTrialData;
        app.touchSystem.Regist (BtnClose, OnBtnCloseClick);
        app.touchSystem.Regist (BtnUse, OnBtnUseClick);
        // Defaults to the player's current role; updateRoleInfo replaces it with the trial role
        // for role trials.
        _roleInfo = app.appData.roles.Find (r => r.roleId == app.appData.userInfo.roldId);

        _trialType = trialData.trialconfig.ItemType;
        battleLoadingData.battleType = trialData.battleType;
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        initView ();
        return base.DoInit ();
    }

    private void initView() {
        TrialConfig trialConfig = trialData.trialconfig;
        if(_trialType == 2) {
            updateRoleInfo(trialConfig);
        }else {
            updateWeaponInfo(trialConfig);
        }

    }

    private void updateRoleInfo(TrialConfig trialConfig){
        title.text = AppData.GetLangStr("roleTrial_title");
        _roleInfo = app.appData.roles.Find (r => r.roleId == trialConfig.Id);
        Icon.sprite = app.assetSystem.LoadRoleIconAsset(_roleInfo.config.Icon);
        Name.text = AppData.GetLangStr(_roleInfo.config.Name);
        descTxt.text = AppData.GetLangStr(_roleInfo.config.Desc);
        qualityImg.overrideSprite = app.assetSystem.LoadItemQualityAsset(_roleInfo.config.Quality);
        IconBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(_roleInfo.config.Quality);

        // Fragment progress is shown only for roles whose unlock conditions include 5, the same
        // check addRoleFragment uses. The "(+1)" previews the fragment a completed video adds; for
        // example, 3 of 10 fragments reads "3/10 (+1)".
        if (_roleInfo.config.UnlockCondition.Contains(5)){
            progressSlider.maxValue=_roleInfo.config.ConditionValue;
            progressSlider.value= _roleInfo.fragment;
            progressTxt.text = string.Format("{0}/{1} (+1)", _roleInfo.fragment, _roleInfo.config.ConditionValue);
            progress.SetActive(true);
        }else{
            progress.SetActive(false);
        }
        SetAttribute();
    }

    private void updateWeaponInfo(TrialConfig trialConfig) {
        title.text = AppData.GetLangStr("weaponSkinTrial_title");
        SkinConfig skinConfig = app.configData.skinConfigs[trialConfig.Id];
        Icon.sprite = app.assetSystem.LoadItemIconAsset(skinConfig.Icon);
        int itemCount = 0;
        // Skin fragments are an inventory item whose config id is the skin's PartId, and a missing
        // item counts as zero.
        ItemInfo chouhun = app.appData.itemData.GetItemByConfigId(skinConfig.PartId);
        if(chouhun != null) {
            itemCount = chouhun.count;
        }

        Name.text = AppData.GetLangStr(skinConfig.Name);

        descTxt.text=AppData.GetLangStr(skinConfig.Desc);
        qualityImg.overrideSprite = app.assetSystem.LoadItemQualityAsset(skinConfig.Quality);
        IconBg.overrideSprite = app.assetSystem.LoadItemQualityBgAsset(skinConfig.Quality);

        // Weapon skins always show progress against the skin's Fragment total.
        progressSlider.maxValue = skinConfig.Fragment;
        progressSlider.value = itemCount;
        progressTxt.text = string.Format("{0}/{1} (+1)", itemCount, skinConfig.Fragment);
        progress.SetActive(true);       
        
        SetAttribute();
    }

    private void SetAttribute() {
        if(_trialType == 2) {
            setRoleAttribute();
        }else {
            setWeaponAttribute();
        }
    }

    private void setRoleAttribute() {
        AttributeComponent attributeComponent  = _roleInfo.GetComponent<AttributeComponent>();
        for(int i = 0 ; i < attributeComponent.attributes.Count; i ++) {
            BaseFloatAttribute attr = attributeComponent.attributes[i];
            // Each qualifying attribute gets a newly instantiated row under attributeContent;
            // existing rows are not reused or removed here.
            if(attr.show  && attr.value != 0 && attr.icon != 5 && attr.icon != 7) {
                GameObject item = GameObject.Instantiate(preAttrItem, attributeContent);
                item.GetComponent<TrialAttrItemMeditor>().SetAttribute(attr.type, AppData.GetLangStr(attr.GetNameKey()), attr.value);
            } 
        }
    }

    private void setWeaponAttribute() {
        // Weapon skins have no live entity, so their attributes are computed on a temporary one
        // built from the skin's skills.
        WeaponSkinInfo skinInfo = app.appData.weaponSkinData.GetSkinById(app, trialData.trialconfig.Id);
        AttributeComponent attribute = createWeaponAttribute(skinInfo);
        for(int i = 0 ; i < attribute.attributes.Count; i ++) {
            BaseFloatAttribute attr = attribute.attributes[i];
            if(attr.show && attr.value != 0 && attr.icon != 5 && attr.icon != 7) {
                GameObject item = GameObject.Instantiate(preAttrItem, attributeContent);
                item.GetComponent<TrialAttrItemMeditor>().SetAttribute(attr.type, AppData.GetLangStr(attr.GetNameKey()), attr.value);
                
            }
        }
    }
    /// <summary>
    /// Skills and SkillLevels are read as parallel lists, so SkillLevels needs at least as many
    /// entries as Skills. Only the attribute component is returned; the entity and skill component
    /// exist only to feed RefreshSingleAttribute.
    /// </summary>
    private AttributeComponent createWeaponAttribute(WeaponSkinInfo skinInfo) {
        BaseEntity baseEntity = new BaseEntity();
        SkillComponent skillComponent = new SkillComponent();
        baseEntity.AddComponent<SkillComponent>(skillComponent);
        AttributeComponent attributeComponent = new AttributeComponent();
        baseEntity.AddComponent<AttributeComponent>(attributeComponent);

        for (int i = 0; i < skinInfo.config.Skills.Count; i++) {
            SkillInfo info = SkillUtils.InitSkill(app, skinInfo.config.Skills[i], skinInfo.config.SkillLevels[i]
            ,app.configData.skillConfigs[skinInfo.config.Skills[i]]);
            skillComponent.AddSkill(info);
        }
       
        AttributeUtils.RefreshSingleAttribute(baseEntity);
        return attributeComponent;
    }

    
    public void OnBtnUseClick () {
        // Nothing happens unless the video completes, so a skipped video leaves the panel open.
        app.adSystem.PlayRewardedVideoAd(1, (isOver, adType) => {
            if (isOver) {
                if(trialData.type == 2) {
                    battleLoadingData.trialHeroID = _roleInfo.roleId;
                    // The trial role id comes from _roleInfo, which updateRoleInfo set to the
                    // trial role.
                    addRoleFragment();
                }else {
                    battleLoadingData.trialEquipSkin = trialData.trialconfig.Id;
                    app.cpsSystem.EventRequest("70002", "1");
                    // 皮肤碎片（鬼魂）+1 再进入战斗
                    addWeaponSkinFragment();
                }
                battle();
            }
        });
        
    }
    //角色增加碎片
    private void addRoleFragment() {
        if (_roleInfo.config.UnlockCondition.Contains(5)) {
            _roleInfo.fragment++;
            _roleInfo.commit ();
            new SaveRoleInfoCmd(app).Send ();
        }
    }
    //武器增加碎片
    private void addWeaponSkinFragment() {
        SkinConfig skinConfig = app.configData.skinConfigs[trialData.trialconfig.Id];
        ItemInfo chouhun = app.appData.itemData.GetItemByConfigId(skinConfig.PartId);
        if(chouhun == null) {
            // A first fragment creates the item with count 1, level 0 and quality 0; later
            // fragments increment the existing stack.
            chouhun = ItemUtils.CreateItem(app, skinConfig.PartId, 1, 0, 0);
            app.appData.itemData.AddItem(chouhun);
        }else {
            chouhun.count += 1;
            chouhun.commit();
        }
        
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send ();
    }

    private void battle() {
        
        // A 2-second transition shows a random tip from the tips table while the battle stage
        // loads.
        app.transitionSystem.Show(2f, AppData.GetLangStr(Utils.GetRandomInList(app.configData.tipsConfigs).Tips));
        app.RunWithStage(new BattleLoadingStage(), battleLoadingData);
    }

    public override RSG.IPromise DoStart () {
        return base.DoStart ();
    }

    public override RSG.IPromise DoStop () {
        Destroy (gameObject);
        return base.DoStop ();
    }

    public void OnBtnCloseClick () {
        // Closing still starts the battle, but with neither trialHeroID nor trialEquipSkin set,
        // and then removes this system from the stage.
        battle();
        stage.RemoveBean (system);
    }

    public override void OnLanguageChange (object[] obj) {
        base.OnLanguageChange (obj);

        if (trialData == null) {
            return;
        }
        initView ();

    }

}
