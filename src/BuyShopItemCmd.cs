using RSG;
using System.Numerics;

/// <summary>
/// Buys the shop offer args[0] with its currency: coins and diamonds are paid, free and video
/// offers cost nothing here. The offer is then sold out and the shop saved. Resolves with the
/// reward to collect, or null when the offer is sold out or can't be paid.
/// </summary>
public class BuyShopItemCmd : MsgCmd
{
    public BuyShopItemCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var info = (ShopItemInfo)args[0];
        var user = app.appData.userInfo;
        if (info.receiveStatus == 1)
        {
            return Promise<object>.Resolved(null);
        }
        switch (info.config.Currency)
        {
            case CurrencyType.Coin:
                if (BigInteger.Parse(user.coin) < info.config.Price)
                {
                    return Promise<object>.Resolved(null);
                }
                user.coin = (BigInteger.Parse(user.coin) - info.config.Price).ToString();
                break;
            case CurrencyType.Diamond:
                if (user.diamonds < info.config.Price)
                {
                    return Promise<object>.Resolved(null);
                }
                user.diamonds -= info.config.Price;
                break;
        }
        user.commit();
        new SaveUserInfoCmd(app).Send();
        info.receiveStatus = 1;
        info.commit();
        new SaveShopItemsCmd(app).Send();
        var reward = new RewardData();
        reward.rewardType = 1;
        reward.rewardList.Add(new RewardInfo { ItemId = info.itemId, Count = 1, Level = info.level, Quality = info.quality });
        return Promise<object>.Resolved(reward);
    }
}
