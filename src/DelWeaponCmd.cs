using RSG;
using System.Numerics;

/// <summary>
/// Sells the weapon in the merge board's slot args[0] for its price in coins, and saves the board
/// and the coins.
/// </summary>
public class DelWeaponCmd : MsgCmd
{
    public DelWeaponCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        SlotInfo slot = app.appData.mergeData.slots[(int)args[0]];
        var user = app.appData.userInfo;
        user.coin = (BigInteger.Parse(user.coin) + slot.propItemInfo.config.Price).ToString();
        slot.propItemInfo = null;
        slot.commit();
        new SaveMergeCmd(app).Send();
        new SaveUserInfoCmd(app).Send();
        return Promise<object>.Resolved(null);
    }
}
