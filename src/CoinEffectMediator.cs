/*
 * Shows the coin effect at the world position sent with the user info event and hides it
 * EFFECT_TIME seconds later. A subclass can listen to another event by overriding EffectEvent.
 */
using RSG;
using UnityEngine;

/// <summary>
/// Coins flying from where they were won to the coin count, for a moment.
/// </summary>
public class CoinEffectMediator : BaseMediator
{
    private const float EFFECT_TIME = 1f;

    [SerializeField]
    private GameObject effect;

    protected virtual string EffectEvent
    {
        get { return UserInfo.SHOW_COIN_EFFECT; }
    }

    public override IPromise DoInit()
    {
        effect.SetActive(false);
        app.appData.userInfo.regist(EffectEvent, OnShow);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        app.appData.userInfo.unregist(EffectEvent, OnShow);
        return base.DoStop();
    }

    private void OnShow(object[] args)
    {
        effect.transform.position = (Vector3)args[0];
        effect.SetActive(true);
        // Cancels the pending Hide, so a new event gets its full time and isn't cut short by the
        // earlier one.
        CancelInvoke();
        Invoke("Hide", EFFECT_TIME);
    }

    private void Hide()
    {
        effect.SetActive(false);
    }
}
