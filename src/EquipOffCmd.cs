/*
 * Unequips an item. It marks the item unequipped, clears the role slots whose unique matches,
 * saves items and roles and signals item changes. The promise resolves without waiting for the
 * saves.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 卸下装备
/// </summary>
public class EquipOffCmd : MsgCmd
{
    public EquipOffCmd(GameApp _app) : base(_app)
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
        itemInfo.state = false;
        itemInfo.commit();
        // All roles are scanned, but Find returns only the first matching slot in each role, so
        // one slot per role is cleared.
        for (int i = 0; i < app.appData.roles.Count; i++)
        {
            EquipInfo info = app.appData.roles[i].equipInfos.Find(e =>
            {
                return e.unique == itemInfo.unique;
            });
            if (info != null)
            {
                info.unique = null;
                info.itemInfo = null;
                info.commit();
            }
        }
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();
        app.appData.itemData.ItemChange();
        app.appData.itemData.commit();
        promise.Resolve(null);
        return promise;
    }
}
