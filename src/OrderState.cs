/// <summary>
/// The state of a payment order.
/// </summary>
public enum OrderState
{
    Create,
    Paid,
    Complete,
}
