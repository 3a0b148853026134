using RSG;

/// <summary>
/// Keeps the lobby's hero model holding the weapon of the hero in use: when the hero, its weapon
/// or the weapon's skin changes, the model's weapon follows.
/// </summary>
public class UIWeaponSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        app.appData.userInfo.regist(UserInfo.SELECT_ROLE_CHANGE, OnWeaponChange);
        app.appData.itemData.regist(ItemData.WEAPON_CHANGE, OnWeaponChange);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        app.appData.userInfo.unregist(UserInfo.SELECT_ROLE_CHANGE, OnWeaponChange);
        app.appData.itemData.unregist(ItemData.WEAPON_CHANGE, OnWeaponChange);
        return base.DoStop();
    }

    private void OnWeaponChange(object[] args)
    {
        var roleSystem = stage.GetBean<UIRoleSystem>();
        RoleInfo role = app.appData.roles.Find(r => r.roleId == app.appData.userInfo.selectRoleId);
        if (roleSystem == null || role == null || role.equipInfos[0].itemInfo == null)
        {
            return;
        }
        var data = (UIRoleData)roleSystem.systemData;
        ItemConfig weapon = role.equipInfos[0].itemInfo.config;
        WeaponSkinInfo skin = app.appData.weaponSkinData.GetUsedSkinByType(weapon.WeaponType);
        data.roleId = role.roleId;
        data.UpdateWeaponSkin(skin != null ? skin.config.Res : weapon.Res);
        data.commit();
    }
}
