using RSG;
using System.Numerics;

/// <summary>
/// Buys the weapon args[0] with diamonds when args[1] is true, else with coins, at its price that
/// rises with each one bought, and puts it in the first empty slot of the merge board. Resolves
/// with the slot, or null when no slot is free or the price can't be paid.
/// </summary>
public class BuyWeaponCmd : MsgCmd
{
    public BuyWeaponCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        int id = (int)args[0];
        bool isDiamond = (bool)args[1];
        var mergeData = app.appData.mergeData;
        var user = app.appData.userInfo;
        ItemConfig config = app.configData.itemConfig[id];
        SlotInfo slot = mergeData.GetEmptySlot();
        if (slot == null)
        {
            return Promise<object>.Resolved(null);
        }
        if (isDiamond)
        {
            int price = mergeData.GetDiamondPrice(id, config.Diamond, app.configData.gameConfig[36].Value);
            if (user.diamonds < price)
            {
                return Promise<object>.Resolved(null);
            }
            user.diamonds -= price;
        }
        else
        {
            BigInteger price = mergeData.GetCurrentPrice(id, config.Gold);
            if (BigInteger.Parse(user.coin) < price)
            {
                return Promise<object>.Resolved(null);
            }
            user.coin = (BigInteger.Parse(user.coin) - price).ToString();
        }
        user.commit();
        mergeData.AddBuyCount(id);
        mergeData.commit();
        var item = new PropItemInfo(ItemType.Equip, id, 1);
        item.config = config;
        slot.propItemInfo = item;
        slot.time = 0;
        slot.commit();
        new SaveUserInfoCmd(app).Send();
        new SaveMergeCmd(app).Send();
        return Promise<object>.Resolved(slot);
    }
}
