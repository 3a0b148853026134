using RSG;

/// <summary>
/// Holds the promises that PlatformSystem leaves for the native side's answers to an order list,
/// a payment and a delivery. Off a device they stay pending.
/// </summary>
public class Android_Call
{
    public Promise<object> orderPromise;
    public Promise<object> payPromise;
    public Promise<object> deliveryPromise;
}
