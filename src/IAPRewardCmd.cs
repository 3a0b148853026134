using System;
using RSG;
using Random = UnityEngine.Random;
using UnityEngine;
public class IAPRewardCmd : MsgCmd
{
    public IAPRewardCmd(GameApp _app) : base(_app)
    {}

    public override string GetMain()
    {
        return "";
    }

    public override string GetSub()
    {
        throw new System.NotSupportedException();
    }

    public override void Receive(params object[] args)
    {
    }

    /// <summary>
    /// Daily top-up for "product_1": grants the fixed bundle of 3, 5 and 3 items while fewer than 7
    /// grants have been given. The promise resolves either way.
    /// </summary>
    public override IPromise<object> Send(params object[] args)
    {
        var p = new Promise<object>();
        var productInfo = app.appData.iapData.GetProductByProductId("product_1");
        // Grants only once the product has been claimed, either through ads or through a purchase.
        if(!productInfo.isAdReward && !productInfo.isIapRewarded)
        {
            p.Resolve(null);
            return p;
        }
        if(app.appData.iapData.IAP_Product2_Reward_Count < 7)
        {
            var itemInfo = app.appData.itemData.GetItemByConfigId(20006);
            if(itemInfo == null)
            {
                // A new item gets the amount directly and joins the bag; an existing stack is
                // increased.
                itemInfo = ItemUtils.CreateItem(app, 20006, 3, 0, 0);
                app.appData.itemData.AddItem(itemInfo);
            }
            else
            {
                itemInfo.count += 3;
            }
            itemInfo = app.appData.itemData.GetItemByConfigId(20002);
            if(itemInfo == null)
            {
                itemInfo = ItemUtils.CreateItem(app, 20002, 5, 0, 0);
                app.appData.itemData.AddItem(itemInfo);
            }
            else
            {
                itemInfo.count += 5;
            }
            itemInfo = app.appData.itemData.GetItemByConfigId(20001);
            if(itemInfo == null)
            {
                itemInfo = ItemUtils.CreateItem(app, 20001, 3, 0, 0);
                app.appData.itemData.AddItem(itemInfo);
            }
            else
            {
                itemInfo.count += 3;
            }
            app.appData.itemData.commit();
            // The counter is raised before saving so the saved purchase data holds the new value.
            app.appData.iapData.IAP_Product2_Reward_Count++;
            new SaveItemInfoCmd(app).Send();
            new SaveIapCmd(app).Send();
        }
        p.Resolve(null);
        return p;
    }
}
