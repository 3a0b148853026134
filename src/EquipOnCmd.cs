/*
 * Equips args[0] on the role whose id is args[1] and marks any displaced item unequipped. It then
 * saves items and roles and signals item changes; the promise resolves at once.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 穿上装备
/// </summary>
public class EquipOnCmd : MsgCmd
{
    public EquipOnCmd(GameApp _app) : base(_app)
    {
    }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> promise = new Promise<object>();
        ItemInfo itemInfo = args[0] as ItemInfo;
        // Weapons keep their state unchanged here; every other equip type is marked equipped.
        if (itemInfo.config.EquipType != EquipType.Weapon)
        {
            itemInfo.state = true;
        }
        itemInfo.commit();
        ItemInfo last = app.appData.roles.Find(r => { return r.roleId == (int)args[1]; }).AddEquip(itemInfo.config.EquipType, itemInfo);
        // A non-null result from AddEquip is treated as the displaced item and set unequipped.
        if (last != null)
        {
            last.state = false;
            last.commit();
        }
        
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        promise.Resolve(null);
        return promise;
    }
}
