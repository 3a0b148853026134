/*
 * Tracks reward state for one product, named by productId against the product constants. Both
 * flags pass the same STATE_CHANGE event only when their value changes, so the event name alone
 * does not say which flag moved.
 */
using UnityEngine;

public class ProductInfo : IData {
    public const string REWARD_7 = "product_1";
    public const string ALL_HERO = "product_2";
    public const string AD_WIPE = "product_3";
    public const string AD_WIPE_1 = "product_4";
    public const string Enjoy = "product_5";
    public const string SKIN = "product_6";

    public string productId;

    public const string STATE_CHANGE = "STATE_CHANGE";
    private bool _isAdReward = false;
    public bool isAdReward {
        get {
            return _isAdReward;
        }
        set {
            if (value != _isAdReward) {
                _isAdReward = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    /// <summary>
    /// This backing field is public, so assigning it directly skips the change event.
    /// </summary>
    public bool _isIapRewarded = false;
    public bool isIapRewarded {
        get {
            return _isIapRewarded;
        }
        set {
            if (value != _isIapRewarded) {
                _isIapRewarded = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }
}
