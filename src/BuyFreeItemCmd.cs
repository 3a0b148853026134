using RSG;
using System;
using System.Numerics;

/// <summary>
/// Takes the shop's free reward args[0], once a day: 1 and 2 give the diamonds of game config 45
/// and 46, 3 and 4 a half and ten times the coins of a weapon two levels below the merge level.
/// </summary>
public class BuyFreeItemCmd : MsgCmd
{
    public BuyFreeItemCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var info = (ShopFreeInfo)args[0];
        var user = app.appData.userInfo;
        if (Utils.SameDay(new DateTime(info.lastRewardTime), DateTime.Now))
        {
            return Promise<object>.Resolved(null);
        }
        switch (info.id)
        {
            case 1:
                user.diamonds += app.configData.gameConfig[45].Value;
                break;
            case 2:
                user.diamonds += app.configData.gameConfig[46].Value;
                break;
            case 3:
                user.coin = (BigInteger.Parse(user.coin) + Gold() * 5 / 10).ToString();
                break;
            case 4:
                user.coin = (BigInteger.Parse(user.coin) + Gold() * 10).ToString();
                break;
        }
        info.lastRewardTime = DateTime.Now.Ticks;
        info.commit();
        user.commit();
        new SaveUserInfoCmd(app).Send();
        new SaveShopFreeCmd(app).Send();
        return Promise<object>.Resolved(info);
    }

    private BigInteger Gold()
    {
        var mergeData = app.appData.mergeData;
        ItemConfig weapon = app.configData.itemConfig[10000 + Math.Max(1, mergeData.MergeLevel - 2)];
        return (mergeData.GetCurrentPrice(weapon.ID, weapon.Gold) * (100 - mergeData.MergeLevel) * 2 + 1000) / 100;
    }
}
