/*
 * Holds per-channel switches for the privacy, more-games and service buttons, plus a privacy link
 * and contact string shared by every channel. Create picks a preset by channel, and unlisted
 * channels get a plain instance with all three flags false.
 */
using UnityEngine;

public class PlatformInfo
{
    public bool IsHavePrivacy;
    
    public bool IsShowMoreGameBtn;
    
    public bool IsShowSeviceBtn;

    public string PrivacyURL = "https://policy.example/agreement/lite-h5/privacy_policy.html";
    
    public string Contact = "service@studio.example";
    
    internal static PlatformInfo Create(ChannelPlatform channelPlatform)
    {
        switch (channelPlatform)
        {
            case ChannelPlatform.OPPO:
                return CreateOPPO();
            case ChannelPlatform.VIVO:
                return CreateVIVO();
            case ChannelPlatform.YYB:
            // These two channels share one preset.
            case ChannelPlatform.MOMOYU:
                return CreateYYb();
            case ChannelPlatform.YLH:
                return CreateYLH();
            default:
                return new PlatformInfo();
        }
    }

    private static PlatformInfo CreateOPPO()
    {
        return new PlatformInfo
        {
            IsHavePrivacy = true,
            IsShowSeviceBtn = true,
            IsShowMoreGameBtn = true,
        };
    }

    private static PlatformInfo CreateVIVO()
    {
        return new PlatformInfo
        {
            IsHavePrivacy = true,
            IsShowSeviceBtn = true,
        };
    }

    private static PlatformInfo CreateYYb()
    {
        return new PlatformInfo
        {
            IsHavePrivacy = true,
        };
    }

    /// <summary>
    /// Every flag is set to false explicitly, which is the same as a plain instance.
    /// </summary>
    private static PlatformInfo CreateYLH()
    {
        return new PlatformInfo
        {
            IsHavePrivacy = false,
            IsShowMoreGameBtn = false,
            IsShowSeviceBtn = false,
        };
    }
}
