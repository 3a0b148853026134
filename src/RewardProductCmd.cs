/*
 * Marks a product as claimed by ads, commits and saves it, then resolves with "1" every time; the
 * id must exist in iapData.products, since the lookup returns null otherwise.
 */
using System;
using RSG;
using Random = UnityEngine.Random;
using UnityEngine;
public class RewardProductCmd : MsgCmd
{
    public RewardProductCmd(GameApp _app) : base(_app)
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

    public override IPromise<object> Send(params object[] args)
    {
        var p = new Promise<object>();
        var productId = args[0].ToString();

        var productInfo = app.appData.iapData.GetProductByProductId(productId);
        productInfo.isAdReward = true;
        productInfo.commit();
        new SaveIapCmd(app).Send();
        p.Resolve("1");

        return p;
    }
}
