/*
 * Shows one role entry with its icon, background, lock and in-use label, and makes it selectable.
 * Assigning role loads the images, subscribes to STATUS_CHANGE and redraws. DoStop unsubscribes
 * through role, so role must be set before the entry stops. A click selects the role for viewing
 * and may also switch the hero in use, advance the guide and show an ad.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;
public class RoleInfoItemMediator : BaseMediator
{
    public Button Btn;
    public Image Icon;
    public GameObject Lock;
    public GameObject ImgMask;
    public Text State;
    [SerializeField] private Image RoleBg;
    private RoleInfo _role;
    public override IPromise DoInit()
    {
        app.touchSystem.Regist(Btn, OnClick);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }
    public override IPromise DoStop()
    {
        role.unregist(RoleInfo.STATUS_CHANGE, OnStatusChange);
        return base.DoStop();
    }

    private void OnClick()
    {
        // Only status 2 switches the hero in use, but every click still updates selectRoleId and
        // signals an item change.
        if (role.status == 2)
        {
            new ChangeUseHeroCmd(app).Send(role);
        }
        if (app.appData.guideData.isInStep(7)) {
            app.appData.guideData.closeIndex = 7;
            app.appData.guideData.guideIndex = 8;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("21", "1");
        }
        ad();
        app.appData.userInfo.selectRoleId = role.roleId;
        app.appData.userInfo.commit();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
    }

    /// <summary>
    /// Checks whether an ad is due before counting this view; when it is due, the count is
    /// refreshed and a full-screen insertion is shown.
    /// </summary>
    private void ad()
    {
        bool adFlag = app.adSystem.AdCountInfo.IsShowUserInfoAd();
        app.adSystem.AdCountInfo.HeroInfoCountChange();
        if (adFlag)
        {
            app.adSystem.AdCountInfo.RefreshUserInfoCount();
            app.adSystem.ShowScreenInsertion(false);
        }
    }

    public RoleInfo role {
        get{ return _role; }
        set{
            _role = value;
            Icon.sprite = app.assetSystem.LoadRoleIconAsset(role.config.Icon);
            role.regist(RoleInfo.STATUS_CHANGE, OnStatusChange);
            RoleBg.sprite = app.assetSystem.LoadRoleBgAsset((int)role.config.Career);
            OnStatusChange();
        }
    }

    private void OnStatusChange(params object[] obj)
    {
        // Status 0 shows the lock and mask, status 3 shows the used label, and any other status
        // clears all three.
        Lock.SetActive(role.status == 0);
        State.text = role.status == 3 ? AppData.GetLangStr("roleInfoItem_used") : "";
        ImgMask.SetActive(role.status == 0);
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        if (_role == null)
        {
            return;
        }
        OnStatusChange();
    }
}
