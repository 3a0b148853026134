/*
 * Hosts the role and equipment popup. DoInit fits the frame to the banner and notch, wires the
 * close button and both tab toggles, and adds the role, equipment and currency child mediators.
 * DoStart hides both tab panels and then switches on the toggle chosen by initIndex in the shared
 * RoleAndEquipData. Turning a tab on and DoStop reset selectRoleId to the role in use, and guide
 * progress is advanced at fixed points. Dragging rotates the role model through UIRoleSystem's
 * data.
 */
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 角色和装备弹窗
/// </summary>
public class RoleAndEquipMediator : BaseMediator, IDragHandler
{
    public RectTransform adapter;
    public Button btnClose;
    public Toggle roleToggle;
    public Toggle equipToggle;
    public RawImage role;

    public EquipMediator equipMediator;
    public RoleInfoMediator roleMediator;
    public CurrencyViewMediator currenctMediator;
    private RoleAndEquipData roleAndEquipData;
    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);

        roleAndEquipData = systemData as RoleAndEquipData;
        app.touchSystem.Regist(btnClose, onCloseClick);
        roleToggle.onValueChanged.AddListener(OnRoleToggleChange);
        equipToggle.onValueChanged.AddListener(OnEquipToggleChange);
        system.AddMediator(roleMediator);
        system.AddMediator(equipMediator);
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        // Opening on the role tab with guide progress at 6 or below sets it to 7 and saves it.
        if (app.appData.guideData.guideIndex <= 6 && roleAndEquipData.initIndex == 0)
        {
            app.appData.guideData.guideIndex = 7;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }
        // Both panels start hidden; switching a toggle on below then shows its panel through the
        // change handler.
        roleMediator.gameObject.SetActive(false);
        equipMediator.gameObject.SetActive(false);
        if (roleAndEquipData.initIndex == 0)
        {
            app.cpsSystem.EventRequest("14001", "1");
            roleToggle.isOn = true;
        }
        else
        {
            app.cpsSystem.EventRequest("14003", "1");
            equipToggle.isOn = true;
        }

        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        // Closing leaves guide progress at 10 or higher and saves it when it changes.
        if (app.appData.guideData.guideIndex < 10) {
            app.appData.guideData.guideIndex = 10;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
        }

        // Selection is reset to the role in use, so browsing other roles does not outlast the
        // popup.
        app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
        app.appData.userInfo.commit();
        Destroy(gameObject);
        return base.DoStop();
    }

    private void OnRoleToggleChange(bool isOn)
    {
        roleMediator.gameObject.SetActive(isOn);
        if (isOn)
        {
            app.cpsSystem.EventRequest("15003", "1");
            RoleInfo role = app.appData.roles.Find((r) => r.roleId == app.appData.userInfo.roldId);
            app.appData.userInfo.selectRoleId = role.roleId;
            app.appData.userInfo.commit();
        }
    }

    private void OnEquipToggleChange(bool isOn)
    {
        equipMediator.gameObject.SetActive(isOn);
        if (isOn)
        {
            app.cpsSystem.EventRequest("15001", "1");
            app.appData.userInfo.selectRoleId = app.appData.userInfo.roldId;
            app.appData.userInfo.commit();
        }
        // This check runs on both on and off changes: while guide step 8 is active, any change of
        // this toggle closes step 8 and moves the guide to 9.
        if (app.appData.guideData.isInStep(8)) {
            app.appData.guideData.closeIndex = 8;
            app.appData.guideData.guideIndex = 9;
            new SaveGuideDataCmd(app).Send();
            app.appData.guideData.commit();
            app.cpsSystem.EventRequest("22", "1");
        }
    }

    private void onCloseClick()
    {
        app.cpsSystem.EventRequest("15002", "1");
        stage.RemoveBean(system);
    }

    /// <summary>
    /// A horizontal drag of x pixels subtracts x from the Y angle, so dragging 30 to the right
    /// changes it by -30.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        UIRoleData uiRoleData = stage.GetBean<UIRoleSystem>().systemData as UIRoleData;
        uiRoleData.localEulerAngles = uiRoleData.localEulerAngles + new Vector3(0, -eventData.delta.x, 0);
        uiRoleData.commit();
    }
}
