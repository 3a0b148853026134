/// <summary>
/// The store channel the game was published on; the native side names it in upper case.
/// </summary>
public enum ChannelPlatform
{
    OPPO,
    VIVO,
    YYB,
    MOMOYU,
    YLH,
    XIAOMI,
    APPLE,
}
