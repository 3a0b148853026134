/*
 * Sells a list of items. Each item is removed from item data and its config Price is summed. Items
 * are then saved, and the total is added to the user's diamonds and saved; the promise resolves
 * immediately.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RSG;

public class SellEquipCmd : MsgCmd
{
    public SellEquipCmd(GameApp _app) : base(_app)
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
        List<ItemInfo> sellList = args[0] as List<ItemInfo>;
        Promise<object> promise = new Promise<object>();

        var sellPrice = 0;
        for (int i = 0; i < sellList.Count; i++)
        {
            app.appData.itemData.RemoveItem(sellList[i]);
            // Three items priced 10, 10 and 5 add 25 diamonds.
            sellPrice += sellList[i].config.Price;
        }
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send();
        app.appData.userInfo.diamonds += sellPrice;
        app.appData.userInfo.commit();
        new SaveUserInfoCmd(app).Send();

        promise.Resolve(null);
        return promise;
    }
}
