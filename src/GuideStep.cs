/// <summary>
/// Named steps of the guide.
/// </summary>
public enum GuideStep
{
    BuyAD = 12,
}
