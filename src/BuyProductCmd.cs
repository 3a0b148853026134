using RSG;
using System;

/// <summary>
/// Buys the product args[0] at the price args[1]: an order is made and paid through the platform.
/// The promise resolves with the platform's answer; only a paid answer completes the order and
/// records the product as bought. Off a device nothing answers, and nothing is given.
/// </summary>
public class BuyProductCmd : MsgCmd
{
    // The platform's answer for a paid order.
    private const string PAID = "1";

    public BuyProductCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var p = new Promise<object>();
        string productId = (string)args[0];
        double money;
        double.TryParse(args[1] == null ? "" : args[1].ToString(), out money);
        var order = new OrderInfo();
        order.cp_order = Guid.NewGuid().ToString("N");
        order.goods_name = productId;
        order.game_status = OrderState.Create;
        app.appData.iapData.orders.Add(order);
        app.platformSystem.pay(order.cp_order, productId, money).Then(result =>
        {
            if (PAID.Equals(result))
            {
                order.game_status = OrderState.Complete;
                ProductInfo product = app.appData.iapData.GetProductByProductId(productId);
                if (product != null)
                {
                    product.isIapRewarded = true;
                    product.commit();
                }
                new SaveIapCmd(app).Send();
            }
            p.Resolve(result);
        });
        return p;
    }
}
