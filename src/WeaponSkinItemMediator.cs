/*
 * Drives one card in the weapon skin list. The data setter moves its STATE_CHANGE subscription to
 * the new skin and redraws, and a null skin hides the card. State 0 shows fragment progress with
 * an unlock button or a way-to-get button, 2 marks the skin in use, and 1 is unlocked but not in
 * use. A skin with no config stands for the role's current weapon. Buttons spend fragments to
 * unlock, switch the in-use skin, or follow the config's Way.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RSG;
using DG.Tweening;

public class WeaponSkinItemMediator : BaseMediator
{
    [SerializeField] private Button BtnUse;
    [SerializeField] private Button BtnLock;
    [SerializeField] private Button BtnWay;

    [SerializeField] private Image Used;

    [SerializeField] private Text Name;

    [SerializeField] private GameObject attributeContain;
    [SerializeField] private GameObject defaultAttribute;

    [SerializeField] private GameObject Lock;

    [SerializeField] private GameObject fragment;
    [SerializeField] private Slider fagmentPro;
    [SerializeField] private Image ProgressImg;
    [SerializeField] private Text fagmentProTxt;

    [SerializeField] private Image QualityBg;
    [SerializeField] private Image QualityName;

    [SerializeField] private Image Icon;

    [SerializeField] private GameObject LimitContain;
    [SerializeField] private Text CareerLimit;

    [SerializeField] private List<Text> attributes;

    private WeapinSkinSystemData skinSystemData;
    private WeaponSkinInfo skinInfo;

    public override IPromise DoInit()
    {
        // Expected to be the shared WeapinSkinSystemData; the as-cast yields null for any other
        // type.
        skinSystemData = systemData as WeapinSkinSystemData;
        app.touchSystem.Regist(BtnUse, this.OnBtnUseClick);
        app.touchSystem.Regist(BtnLock, this.OnBtnLockClick);
        app.touchSystem.Regist(BtnWay, () =>
        {
            // Way 1 opens the rank screen, 2 spends one boss ticket and starts a boss battle, and
            // 3 shows WayDesc as a tip. Any other value does nothing.
            int way = skinInfo.config.Way;
            switch (way)
            {
                case 1:
                    stage.AddSystem(new RankSystem());
                    break;
                case 2:
                    ItemInfo ticket = app.appData.itemData.GetItemByType(ItemType.Boss_Ticket);
                    if (ticket != null && ticket.count > 0)
                    {
                        // The ticket is decremented and saved before the battle path starts, so
                        // leaving for battle cannot skip the cost.
                        ticket.count--;
                        ticket.commit();
                        new SaveItemInfoCmd(app).Send();
                        app.appData.mergeData.isInBattleSence = true;
                        app.cpsSystem.EventRequest("51001", "1");
                        TrialAndBattle(BattleType.Boss);
                    }
                    else
                    {
                        app.tipsSystem.Show(AppData.languageData.GetString("lobby_bossTicketTip"));
                    }

                    break;
                case 3:
                    app.tipsSystem.Show(skinInfo.config.WayDesc);
                    break;
            }
        });
        return base.DoInit();
    }
    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Unsubscribes so the destroyed card no longer receives STATE_CHANGE.
        if (skinInfo != null)
        {
            skinInfo.unregist(WeaponSkinInfo.STATE_CHANGE, OnStateChange);
        }
        Destroy(gameObject);
        return base.DoStop();
    }

    private void TrialAndBattle(BattleType battleType)
    {
        // The trial screen is shown only when trials apply, a trial config exists and the guide is
        // not running. The trial screen receives the battle type; every other case enters battle
        // directly.
        if (RoleOrWeapSkinTrialSystem.IsTrial(app))
        {
            TrialConfig config = RoleOrWeapSkinTrialSystem.getTrialConfig(app);
            if (config == null || app.appData.guideData.isGuide)
            {
                EnterBattle(battleType);
                return;
            }
            app.Stage.AddSystem(new RoleOrWeapSkinTrialSystem(),
                new RoleOrWeapSkinTrialData(config, battleType));
        }
        else
        {
            EnterBattle(battleType);
        }
    }
    
    private void EnterBattle(BattleType battleType)
    {
        // Finds the current role by userInfo.roldId. Its career picks one event code, and a second
        // code is built from the role id, so roldId 3 sends "903".
        var role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        switch (role.config.Career)
        {
            case CareerType.Warrior:
                app.cpsSystem.EventRequest("90016", "1");
                break;
            case CareerType.Archer:
                app.cpsSystem.EventRequest("90018", "1");
                break;
            case CareerType.Wizard:
                app.cpsSystem.EventRequest("90017", "1");
                break;
        }

        app.cpsSystem.EventRequest($"90{app.appData.userInfo.roldId}", "1");
        
        app.transitionSystem.Show(2,
            AppData.GetLangStr(Utils.GetRandomInList(app.configData.tipsConfigs).Tips),
            false);

        BattleLoadingData stageData = new BattleLoadingData();
        stageData.battleType = battleType;
        app.RunWithStage(new BattleLoadingStage(), stageData);
    }

    public WeaponSkinInfo data
    {
        set
        {
            // The previous skin is unsubscribed first, so a card reused for another skin stops
            // reacting to the old one.
            if (skinInfo != null)
            {
                skinInfo.unregist(WeaponSkinInfo.STATE_CHANGE, OnStateChange);
            }

            skinInfo = value;

            if (skinInfo == null)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            skinInfo.regist(WeaponSkinInfo.STATE_CHANGE, OnStateChange);
            // Draws once now; later redraws come from STATE_CHANGE.
            OnStateChange();
        }
    }

    private void OnStateChange(params object[] args)
    {
        // A skin with no config is the default entry. Its icon and quality come from the role's
        // first equip slot, the use button is always enabled, and the fragment, lock and attribute
        // views are hidden.
        if (skinInfo.config == null)
        {
            var roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
            var equipInfo = roleInfo.equipInfos[0];
            Icon.sprite = app.assetSystem.LoadItemIconAsset(equipInfo.itemInfo.config.Icon);
            QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(equipInfo.itemInfo.config.Quality);
            QualityName.sprite = app.assetSystem.LoadItemQualityAsset(equipInfo.itemInfo.config.Quality);
            Name.text = AppData.GetLangStr("weaponSkin_default");
            BtnUse.GetComponent<Image>().sprite = skinInfo.state == 2
                ? app.assetSystem.LoadWeaponSKinAsset("item_unlockBg")
                : app.assetSystem.LoadWeaponSKinAsset("item_lockBg");
            BtnUse.interactable = true;
            LimitContain.SetActive(false);
            Used.gameObject.SetActive(skinInfo.state == 2);
            fragment.SetActive(false);
            Lock.SetActive(false);
            BtnLock.gameObject.SetActive(false);
            BtnWay.gameObject.SetActive(false);
            fagmentProTxt.gameObject.SetActive(false);

            defaultAttribute.SetActive(true);
            for (var i = 0; i < attributes.Count; i++)
            {
                attributes[i].gameObject.SetActive(false);
            }
            return;
        }
        // Skins for another weapon type cannot be used, and the limit text names that type's
        // career.
        if (skinInfo.config.Type != skinSystemData.defaultWeaponType)
        {
            BtnUse.interactable = false;
            LimitContain.SetActive(true);
            CareerLimit.text = string.Format(AppData.GetLangStr("weaponSkin_careerLimit"),
                skinInfo.GetCareerNameByType());
        }
        else
        {
            LimitContain.SetActive(false);
            // For the role's own weapon type, only unlocked skins (state above 0) can be used.
            BtnUse.interactable = skinInfo.state > 0;
        }

        Icon.sprite = app.assetSystem.LoadItemIconAsset(skinInfo.config.Icon);
        QualityBg.sprite = app.assetSystem.LoadItemQualityBgAsset(skinInfo.config.Quality);
        QualityName.sprite = app.assetSystem.LoadItemQualityAsset(skinInfo.config.Quality);
        Name.text = AppData.GetLangStr(skinInfo.config.Name);
        BtnUse.GetComponent<Image>().sprite = skinInfo.state == 2
            ? app.assetSystem.LoadWeaponSKinAsset("item_unlockBg")
            : app.assetSystem.LoadWeaponSKinAsset("item_lockBg");
        Used.gameObject.SetActive(skinInfo.state == 2);

        var item = app.appData.itemData.GetItemByConfigId(skinInfo.config.PartId);
        var count = item == null ? 0 : item.count;
        // Fragments are clamped to the requirement so the bar never passes full. With Fragment 10,
        // holding 14 shows 10/10 at value 1, and holding 4 shows 4/10 at 0.4.
        count = count > skinInfo.config.Fragment ? skinInfo.config.Fragment : count;
        fagmentPro.value = count * 1.0f / skinInfo.config.Fragment;
        fagmentProTxt.text = count + "/" + skinInfo.config.Fragment;
        fagmentProTxt.gameObject.SetActive(skinInfo.state == 0);
        fragment.SetActive(skinInfo.state == 0);
        Lock.SetActive(skinInfo.state == 0);
        // While locked, at most one button shows: unlock once the count reaches Fragment,
        // otherwise the way button if Way is nonzero.
        BtnWay.gameObject.SetActive(skinInfo.state == 0 && count < skinInfo.config.Fragment &&
                                    skinInfo.config.Way != 0);
        BtnLock.gameObject.SetActive(skinInfo.state == 0 && count >= skinInfo.config.Fragment);

        if (count >= skinInfo.config.Fragment)
        {
            ProgressImg.sprite = app.assetSystem.LoadWeaponSKinAsset("probg2");
        }
        else
        {
            ProgressImg.sprite = app.assetSystem.LoadWeaponSKinAsset("probg1");
        }

        List<SkillInfo> skillInfos = new List<SkillInfo>();
        // Skills and SkillLevels are read in parallel, so SkillLevels needs at least as many
        // entries. These SkillInfo objects are used here to produce effect descriptions.
        for (int i = 0; i < skinInfo.config.Skills.Count; i++)
        {
            SkillInfo skillInfo = new SkillInfo(skinInfo.config.Skills[i], skinInfo.config.SkillLevels[i]);
            skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
            SkillUtils.InitSkillEffects(app, skillInfo);
            skillInfos.Add(skillInfo);
        }

        if (skillInfos.Count == 0)
        {
            defaultAttribute.SetActive(true);
        }
        else
        {
            defaultAttribute.SetActive(false);
            RefreshAttribute(skillInfos);
        }
    }

    private void RefreshAttribute(List<SkillInfo> skillInfos)
    {
        // Text slots beyond the skill count are hidden, and skills beyond the slot count are not
        // shown.
        for (var i = 0; i < attributes.Count; i++)
        {
            attributes[i].gameObject.SetActive(false);
            if (skillInfos.Count > i)
            {
                attributes[i].gameObject.SetActive(true);
                attributes[i].text = skillInfos[i].GetEffectDesc();
            }
        }
    }

    /// <summary>
    /// Serves both the default entry and configured skins. When config is null, the weapon type and
    /// Res come from the role's first equipped item.
    /// </summary>
    private void OnBtnUseClick()
    {
        var roleInfo = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.roldId);
        var equipInfo = roleInfo.equipInfos[0];
        var weaponType = skinInfo.config == null ? equipInfo.itemInfo.config.WeaponType : skinInfo.config.Type;
        var weaponId = skinInfo.config == null ? equipInfo.itemInfo.config.Res : skinInfo.config.Res;
        // Every in-use skin of that type, and the default entry, drop to 1 before this one becomes
        // 2, so one entry of the type stays marked. Choosing the default entry demotes it and then
        // sets it to 2 again.
        app.appData.weaponSkinData.weaponSkins[weaponType].ForEach(info =>
        {
            if (info.state == 2)
            {
                info.state = 1;
                info.commit();
            }
        });

        if (skinSystemData.defaultSkin != null)
        {
            skinSystemData.defaultSkin.state = 1;
            skinSystemData.defaultSkin.commit();
        }

        skinInfo.state = 2;
        skinInfo.commit();

        new SaveWeaponSkinDataCmd(app).Send();

        app.appData.userInfo.selectRoleId = app.appData.userInfo.selectRoleId;
        app.appData.userInfo.commit();
        var roleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        // The role view's data receives the chosen Res so it can show the new weapon look.
        roleData.UpdateWeaponSkin(weaponId);
        roleData.commit();
    }

    /// <summary>
    /// Only reachable when the fragment count meets the requirement. The item's count is reduced in
    /// place, and the bag and the unlocked skin are saved.
    /// </summary>
    private void OnBtnLockClick()
    {
        // The requirement is subtracted in place, so holding 14 with Fragment 10 leaves 4.
        var item = app.appData.itemData.GetItemByConfigId(skinInfo.config.PartId);
        item.count -= skinInfo.config.Fragment;
        new SaveItemInfoCmd(app).Send();

        skinInfo.state = 1;
        skinInfo.commit();
        new SaveWeaponSkinDataCmd(app).Send();

        // The event code is derived from the skin ID, so ID 30005 sends "100034".
        app.cpsSystem.EventRequest((100029 + skinInfo.config.ID - 30000).ToString(), "1");
    }

    public override void OnLanguageChange(params object[] obj)
    {
        base.OnLanguageChange(obj);
        // Before any data is set there is nothing to redraw.
        if (skinInfo == null) return;
        OnStateChange();
    }
}
