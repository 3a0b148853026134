using RSG;

/// <summary>
/// Holds the hero model's data: the hero in use, with the skin used for its weapon, or its weapon
/// when it has none.
/// </summary>
public class UIRoleSystem : BaseSystem
{
    public override IPromise DoInit()
    {
        var data = new UIRoleData();
        data.roleId = app.appData.userInfo.roldId;
        RoleInfo role = app.appData.roles.Find(r => r.roleId == data.roleId);
        ItemInfo weapon = role.equipInfos[0].itemInfo;
        WeaponSkinInfo skin = app.appData.weaponSkinData.GetUsedSkinByType(weapon.config.WeaponType);
        data.UpdateWeaponSkin(skin != null ? skin.config.Res : weapon.config.Res);
        AddSystemData(data);
        return base.DoInit();
    }
}
