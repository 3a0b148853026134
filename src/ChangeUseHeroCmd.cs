/*
 * Switches the active hero locally. It marks the previous hero with status 2 and the chosen one
 * with status 3, updates the user's current role id, and saves roles and user info. It then
 * resolves its promise synchronously.
 */
using Newtonsoft.Json;
using RSG;

/// <summary>
/// 切换当前英雄
/// </summary>
public class ChangeUseHeroCmd : MsgCmd
{
    public ChangeUseHeroCmd(GameApp _app) : base(_app)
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
        RoleInfo roleInfo = args[0] as RoleInfo;
        Promise<object> promise = new Promise<object>();
        // Assumes the current hero is in the roles list; otherwise lastRole is null here.
        RoleInfo lastRole = app.appData.roles.Find(r => { return r.roleId == app.appData.userInfo.roldId; });
        lastRole.status = 2;
        lastRole.commit();

        // args[0] must be a RoleInfo; otherwise the cast yields null and this line throws.
        roleInfo.status = 3;
        roleInfo.commit();

        app.appData.userInfo.roldId = roleInfo.roleId;
        app.appData.userInfo.commit();
        // The save commands' promises are not awaited, so the returned promise resolves whatever
        // their outcome.
        new SaveRoleInfoCmd(app).Send();

        new SaveUserInfoCmd(app).Send();

        promise.Resolve(null);
        return promise;
    }
}
