/// <summary>
/// Payment order pairing the game's own order id with the platform's order id.
/// </summary>
public class OrderInfo {
    //游戏订单ID
    public string cp_order;
    //平台订单ID
    public string sp_order;
    //订单状态
    public OrderState game_status;
    //商品名称
    public string goods_name;
}
