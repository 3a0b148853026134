using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What the flight box brings, after a rewarded video: a weapon box for the merge board, which
/// holds a weapon four levels below the merge level, or coins while no such weapon exists.
/// </summary>
public class FlightBoxRewardMediator : BaseMediator
{
    private const int WEAPON_BOX = 1001;
    private const int COIN = 666;
    // The weapon box holds a weapon this many levels below the merge level.
    private const int BOX_LEVELS_BELOW = 4;

    [SerializeField]
    private FlightBoxRewardItemMediator item;
    [SerializeField]
    private Button btnGet;
    [SerializeField]
    private Button btnClose;

    public override IPromise DoInit()
    {
        ItemConfig reward = app.configData.itemConfig[HasWeaponBox() ? WEAPON_BOX : COIN];
        item.ImgIcon.sprite = app.assetSystem.LoadItemIconAsset(reward.Icon);
        item.TextNum.text = HasWeaponBox() ? "1" : BigNumUtils.ToString(Coins());
        app.touchSystem.Regist(btnGet, OnGetClick);
        app.touchSystem.Regist(btnClose, () => system.RemoveBean(this));
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    private bool HasWeaponBox()
    {
        return app.appData.mergeData.MergeLevel > BOX_LEVELS_BELOW;
    }

    /// <summary>
    /// The price of the first weapon, ten times over.
    /// </summary>
    private System.Numerics.BigInteger Coins()
    {
        ItemConfig weapon = app.configData.itemConfig[MergeData.FIRST_WEAPON];
        return app.appData.mergeData.GetCurrentPrice(weapon.ID, weapon.Gold) * 10;
    }

    private void OnGetClick()
    {
        if (!HasWeaponBox())
        {
            app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
            {
                if (isOver)
                {
                    var user = app.appData.userInfo;
                    user.coin = (System.Numerics.BigInteger.Parse(user.coin) + Coins()).ToString();
                    user.ShowCoinEffect(transform.position);
                    user.commit();
                    new SaveUserInfoCmd(app).Send();
                    system.RemoveBean(this);
                }
            });
            return;
        }
        SlotInfo slot = app.appData.mergeData.GetEmptySlot();
        if (slot == null)
        {
            app.tipsSystem.Show(AppData.languageData.GetString("comp_slotFull"));
            return;
        }
        app.adSystem.PlayRewardedVideoAd(2, (isOver, adType) =>
        {
            if (isOver && slot.propItemInfo == null)
            {
                slot.propItemInfo = new PropItemInfo(ItemType.Weapon_Box, WEAPON_BOX, 1);
                slot.propItemInfo.config = app.configData.itemConfig[WEAPON_BOX];
                slot.commit();
                new SaveMergeCmd(app).Send();
                system.RemoveBean(this);
            }
        });
    }
}
