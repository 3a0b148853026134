using Newtonsoft.Json;
using RSG;

/// <summary>
/// Opens the shop chest args[0]. A chest paid in diamonds costs more with each one bought at its
/// position; a video chest costs nothing here. Resolves with the chest's contents to collect, or
/// null when it can't be paid.
/// </summary>
public class BuyShopBoxCmd : MsgCmd
{
    public BuyShopBoxCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var info = (ShopBoxInfo)args[0];
        var boxes = app.appData.shopBoxesData;
        int bought;
        boxes.boxBuyRecord.TryGetValue(info.config.Pos, out bought);
        if (info.config.Currency == CurrencyType.Diamond)
        {
            int price = info.config.Price * (bought + 1);
            if (app.appData.userInfo.diamonds < price)
            {
                return Promise<object>.Resolved(null);
            }
            app.appData.userInfo.diamonds -= price;
            app.appData.userInfo.commit();
            new SaveUserInfoCmd(app).Send();
        }
        boxes.boxBuyRecord[info.config.Pos] = bought + 1;
        info.changeProperty(ShopBoxInfo.ITEM_CHANGE);
        info.commit();
        app.localStorageSystem.SetString("shop_box_record", JsonConvert.SerializeObject(boxes.boxBuyRecord));
        ItemConfig chest = app.configData.itemConfig[info.config.ItemID];
        var reward = new RewardData();
        reward.rewardType = 1;
        reward.getType = 1;
        reward.boxType = int.Parse(chest.Icon);
        foreach (int boxId in chest.Param)
        {
            BoxConfig roll = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[boxId].FindAll(b => b.LevelRange.Count == 0 || b.LevelRange.IndexOf(app.appData.userInfo.level) >= 0));
            if (roll.ItemId != 0)
            {
                reward.rewardList.Add(new RewardInfo { ItemId = roll.ItemId, Count = roll.ItemNum, Level = roll.Level, Quality = roll.Quality });
            }
        }
        return Promise<object>.Resolved(reward);
    }
}
