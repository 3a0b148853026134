/*
 * Shows the selected role's name, description, lock or unlock controls, three skills, career icon
 * and attribute list, and lists every role as an item under locked or unlocked. DoInit builds the
 * item mediators and subscribes to role selection and guide events. DoStart, and every change of
 * selection or language, reruns OnSelectRoleChange, which rebuilds the panel from the current
 * selectRoleId. The left and right buttons move the selection to a neighbouring role with status 2
 * or more, and DoStop drops the subscriptions and destroys the view.
 */
using cfg.item;
using cfg.sign;
using DG.Tweening;
using Newtonsoft.Json;
using RSG;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RoleInfoMediator : BaseMediator
{
    [SerializeField] Text Txt_NickName;
    [SerializeField] Text Txt_Desc;
    [SerializeField] Text Txt_Lock_State;
    [SerializeField] Text Txt_Lock_Desc;

    [SerializeField] Text Txt_Fragment;
    [SerializeField] Text Txt_Ad;
    [SerializeField] Text Txt_Way;
    [SerializeField] Slider FragmentSlider;
    [SerializeField] Button BtnWay;
    [SerializeField] Button BtnAd;
    [SerializeField] Button BtnUnLock;

    [SerializeField] private Image Img_career;
    [SerializeField] RoleSkillItemMediator[] Skills;

    [SerializeField] private Transform lockedShipContent;
    [SerializeField] private Transform unlockShipContent;
    [SerializeField] private Transform roleAttributeContent;
    [SerializeField] private GameObject roleItemView;
    [SerializeField] private GameObject attributePrefab;
    [SerializeField] private Button BtnLeft;
    [SerializeField] private Button BtnRight;
    [SerializeField] private Image LocktipsBg;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] public GameObject ImgAd;

    public override IPromise DoInit()
    {
        // Unparents whatever the containers already hold, so they contain only the items added
        // below.
        lockedShipContent.DetachChildren();
        unlockShipContent.DetachChildren();

        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        for (int i = 0; i < app.appData.roles.Count; i++)
        {
            var prefab = GameObject.Instantiate(roleItemView);

            var sm = prefab.GetComponent<RoleInfoItemMediator>();
            system.AddMediator(sm);

            sm.role = app.appData.roles[i];

            list.Add(sm);
            // Status 0 goes to the locked list; any other status counts as unlocked.
            if (sm.role.status == 0)
            {
                sm.transform.SetParent(lockedShipContent);
            }
            else
            {
                sm.transform.SetParent(unlockShipContent);
            }
        }

        for (int i = 0; i < Skills.Length; i++)
        {
            system.AddMediator(Skills[i]);
        }

        app.touchSystem.Regist(BtnUnLock, OnUnLockClick);
        app.touchSystem.Regist(BtnAd, OnAdClick);
        app.touchSystem.Regist(BtnWay, OnWayClick);
        app.touchSystem.Regist(BtnLeft, OnBtnLeftClick);
        app.touchSystem.Regist(BtnRight, OnBtnRightClick);

        app.appData.guideData.regist("show-guide", showGuide);
        app.appData.guideData.regist("close-guide", closeGuide);
        app.appData.guideData.regist("close-all", closeAllGuide);
        // The ad marker shows only when ads are not wiped.
        ImgAd.SetActive(!app.adSystem.IsAdWipe());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        OnSelectRoleChange(null);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, OnSelectRoleChange);
        app.appData.guideData.unregist("show-guide", showGuide);
        app.appData.guideData.unregist("close-guide", closeGuide);
        app.appData.guideData.unregist("close-all", closeAllGuide);
        Destroy(roleItemView);
        Destroy(gameObject);
        return base.DoStop();
    }

    void OnWayClick()
    {
        var role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        // Only the first unlock condition decides: 1 opens the level reward system, 3 opens the
        // sign system, and any other value does nothing.
        switch (role.config.UnlockCondition[0])
        {
            case 1:
                stage.AddSystem(new LevelRewardSystem());
                break;
            case 3:
                stage.AddSystem(new SignSystem());
                break;
        }
    }

    void OnAdClick()
    {
        var role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        // The role is captured at click time. If the video finishes, the role becomes status 2 and
        // is saved, and the ad button is hidden only after the save resolves.
        app.adSystem.PlayRewardedVideoAd(AdType.role, (isOver,adType) =>
        {
            if (isOver)
            {
                role.status = 2;
                role.commit();

                new SaveRoleInfoCmd(app).Send().Then(v =>
                {
                    BtnAd.gameObject.SetActive(false);
                    Txt_Ad.text = "";
                });
            }
        });
    }

    void OnUnLockClick()
    {

    }

    void OnBtnLeftClick()
    {
        // Guards against the smallest configured id, then scans roles from the end for the first
        // one with status 2 or more and a lower id. With roles stored in ascending id order this
        // is the nearest lower one: for ids 1 to 4 with 3 selected and roles 2 and 4 eligible, it
        // picks 2. If no role qualifies, nothing changes.
        if(app.appData.userInfo.selectRoleId > app.configData.roleConfig.Keys.Min () ){
            for (var i = app.appData.roles.Count - 1; i >= 0; --i)
            {
                var roleInfo = app.appData.roles[i];
                if (roleInfo.status >= 2 && app.appData.userInfo.selectRoleId > roleInfo.roleId)
                {
                    // Commits the new selection, refreshes item data, sends ChangeUseHeroCmd and
                    // redraws the panel; OnBtnRightClick runs the same steps.
                    app.appData.userInfo.selectRoleId = roleInfo.roleId;
                    app.appData.userInfo.commit();
                    app.appData.itemData.ItemChange();
                    app.appData.itemData.commit();
                    new ChangeUseHeroCmd(app).Send(roleInfo);
                    OnSelectRoleChange(null);
                    break;
                }
            }
        }
    }


    void OnBtnRightClick()
    {
        // Mirrors the left button: it scans from the front for the first role with status 2 or
        // more and a higher id, so for ids 1 to 4 with 3 selected and role 4 eligible, it picks 4.
        if (app.appData.userInfo.selectRoleId < app.configData.roleConfig.Keys.Max())
        {
            for (var i = 0; i < app.appData.roles.Count; i++)
            {
                var roleInfo = app.appData.roles[i];
                if (roleInfo.status >= 2 && app.appData.userInfo.selectRoleId < roleInfo.roleId)
                {
                    app.appData.userInfo.selectRoleId = roleInfo.roleId;
                    app.appData.userInfo.commit();
                    app.appData.itemData.ItemChange();
                    app.appData.itemData.commit();
                    new ChangeUseHeroCmd(app).Send(roleInfo);
                    OnSelectRoleChange(null);
                    break;
                }
            }
        }
    }


    void OnSelectRoleChange(object[] obj)
    {
        // The selected id must match a role in the list, since role is used without a null check.
        var role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        Txt_NickName.text = AppData.GetLangStr(role.config.Name);
        Txt_Desc.text = AppData.GetLangStr(role.config.Desc);

        if (role.status == 0)
        {
            BtnAd.gameObject.SetActive(false);
            Txt_Ad.text = "";

            // With condition 5 the role unlocks by fragments: the way button shows while fragments
            // are below ConditionValue, and the unlock button shows once they reach it.
            if (role.config.UnlockCondition.Contains(5))
            {
                Txt_Lock_State.text = "";
                Txt_Lock_Desc.text = "";
                LocktipsBg.gameObject.SetActive(false);

                Txt_Way.text = role.fragment < role.config.ConditionValue ? AppData.GetLangStr("btn_findPath") : "";
                BtnWay.gameObject.SetActive(role.fragment < role.config.ConditionValue);
                BtnUnLock.gameObject.SetActive(role.fragment >= role.config.ConditionValue);
                FragmentSlider.gameObject.SetActive(true);

                // The 1.0f factor makes the division floating point, so 3 fragments of 10 give 0.3
                // and the label reads 3/10.
                FragmentSlider.value = role.fragment * 1.0f / role.config.ConditionValue;
                Txt_Fragment.text = $"{role.fragment}/{role.config.ConditionValue}";
            }
            else
            {
                // Other locked roles show a locked label, the role's own unlock description and
                // the way button.
                Txt_Lock_State.text = AppData.GetLangStr("roleInfo_locked");
                Txt_Lock_Desc.text = role.GetUnlockDesc();
                LocktipsBg.gameObject.SetActive(true);
                Txt_Fragment.text = "";
                Txt_Way.text = AppData.GetLangStr("btn_findPath");
                FragmentSlider.gameObject.SetActive(false);
                BtnUnLock.gameObject.SetActive(false);
                BtnWay.gameObject.SetActive(true);
            }
        }
        else
        {
            Txt_Lock_State.text = "";
            Txt_Lock_Desc.text = "";
            LocktipsBg.gameObject.SetActive(false);
            Txt_Fragment.text = "";
            Txt_Way.text = "";
            BtnWay.gameObject.SetActive(false);
            FragmentSlider.gameObject.SetActive(false);
            BtnUnLock.gameObject.SetActive(false);

            // Status 1 offers the ad button only when the config's Vedio value is positive; higher
            // statuses hide it.
            if (role.status == 1)
            {
                BtnAd.gameObject.SetActive(role.config.Vedio > 0);
            }
            else
            {
                BtnAd.gameObject.SetActive(false);
                Txt_Ad.text = "";
            }
        }

        // Fills the first three skill slots with the skills at indices 2, 3 and 4, so Skills needs
        // at least three entries.
        for (int i = 0; i < 3; i++)
        {
            Skills[i].skillInfo = role.GetComponent<SkillComponent>().getSkillByIndex(i + 2);
        }
        // Destroy takes effect at the end of the frame, so childCount stays fixed while this loop
        // runs.
        for (int i = 0; i < roleAttributeContent.childCount; i++)
        {
            Destroy(roleAttributeContent.GetChild(i).gameObject);
        }
        // The attributes come from a new RoleInfo built from config for the selected id, rather
        // than from the role object found above.
        role = new RoleInfo();
        role.roleId = app.appData.userInfo.selectRoleId;
        role.config = app.configData.roleConfig[role.roleId];
        Img_career.sprite = app.assetSystem.LoadRoleAndEquipSpriteAsset("role_career" + (int)role.config.Career);
        SkillUtils.InitRoleSkills(app, role);
        AttributeUtils.RefreshSingleAttribute(role);
        var attribute = role.GetComponent<AttributeComponent>();
        for (int i = 0; i < attribute.attributes.Count; i++)
        {
            var attr = attribute.attributes[i];
            // Only shown, non-zero attributes are listed, and those with icon 5 or 7 are skipped.
            if (attr.show && attr.value != 0 && attr.icon != 5 && attr.icon != 7)
            {
                var prefab = GameObject.Instantiate(attributePrefab, roleAttributeContent);
                var sm = prefab.GetComponent<AttributeItemMeditor>();
                sm.SetAttribute(attr.type, AppData.GetLangStr(attr.GetNameKey()), attr.value);
            }
        }
    }

    protected virtual void showGuide(object[] obj)
    {
        // Guide type 7 locks the scroll view; either closing event unlocks it again.
        var type = (int)obj[0];
        if (type == 7)
        {
            scrollRect.enabled = false;
        }
    }
    protected virtual void closeGuide(object[] obj)
    {
        scrollRect.enabled = true;
    }

    protected virtual void closeAllGuide(object[] obj)
    {
        scrollRect.enabled = true;
    }


    /// <summary>
    /// Redraws the whole panel so that every localized text is reloaded.
    /// </summary>
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        OnSelectRoleChange(null);
    }

    List<RoleInfoItemMediator> list = new List<RoleInfoItemMediator>();
}
