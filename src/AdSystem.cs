using System;

/// <summary>
/// The game's ads. The ad service is not rebuilt: where it would be called, a plain stand-in
/// answers: banners and interstitials show nothing, and a rewarded video is watched to the end.
/// Ads removed by a purchase are a purchase check.
/// </summary>
public class AdSystem
{
    // Seconds of idle in the lobby before an interstitial.
    private const float AD_INTERVAL = 60;
    // The stand-in's one kind of ad.
    private const int AD_TYPE = 0;

    private GameApp app;

    public float show_ad_interval = AD_INTERVAL;
    public AdCountInfo AdCountInfo = new AdCountInfo();

    public AdSystem(GameApp app)
    {
        this.app = app;
    }

    /// <summary>
    /// True when an ad-removal product has been bought or earned.
    /// </summary>
    public bool IsAdWipe()
    {
        return app.appData.iapData.products.Exists(p => (p.productId == ProductInfo.AD_WIPE || p.productId == ProductInfo.AD_WIPE_1) && (p.isIapRewarded || p.isAdReward));
    }

    public void ShowBanner()
    {
        if (!IsAdWipe())
        {
            AppLog.Log("ad: banner");
        }
    }

    public void HideBanner()
    {
    }

    public void ShowScreenInsertion(bool isAuto = true)
    {
        if (!IsAdWipe())
        {
            AppLog.Log("ad: interstitial");
        }
    }

    public void PlayRewardedVideoAd(int scene, Action<bool, int> callback)
    {
        AppLog.Log("ad: rewarded video " + scene);
        callback(true, AD_TYPE);
    }

    /// <summary>
    /// No idle interstitial while a pop-up that leads out of the game is open.
    /// </summary>
    public void SetMaxAdInterval()
    {
        show_ad_interval = float.MaxValue;
    }

    public void RestoreAdInterval()
    {
        show_ad_interval = AD_INTERVAL;
    }
}
