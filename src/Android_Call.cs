using RSG;
using UnityEngine;

/// <summary>
/// The object of GameApp that the native side sends its answers to: the promises that
/// PlatformSystem leaves for an order list, a payment and a delivery, each resolved with the answer
/// and cleared. Off a device nothing answers and they stay pending.
/// </summary>
public class Android_Call : MonoBehaviour
{
    public Promise<object> orderPromise;
    public Promise<object> payPromise;
    public Promise<object> deliveryPromise;

    public void OrderListCallBack(string result)
    {
        Answer(ref orderPromise, result);
    }

    /// <summary>"1" when the order is paid.</summary>
    public void PayCallBack(string result)
    {
        Answer(ref payPromise, result);
    }

    public void DeliveryCallBack(string result)
    {
        Answer(ref deliveryPromise, result);
    }

    private static void Answer(ref Promise<object> promise, string result)
    {
        Promise<object> answered = promise;
        promise = null;
        answered?.Resolve(result);
    }
}
