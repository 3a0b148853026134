/// <summary>
/// The build's settings.
/// </summary>
public static class Config
{
    // The in-app purchase window is offered.
    public static bool isIAP = true;
    // The GM panel is for development builds only.
    public static bool openGm = false;
    public static ChannelPlatform channelPlatform = ChannelPlatform.OPPO;
    public static LanguageType LanguageType = LanguageType.zh_cn;
    // Heights in the 750-wide design resolution: the status bar notch, set by PlatformSystem on a
    // device, and the banner ad at the bottom.
    public static float NotchHeight = 0;
    public static float BannerHeight = 100;
}
