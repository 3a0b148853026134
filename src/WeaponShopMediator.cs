/*
 * Fills the weapon shop with one item view per weapon config, skipping boss weapons. Each view and
 * the currency bar are registered with the owning system. Screen adapters offset the panel for the
 * banner and notch before the items are built. Closing removes the whole system from the stage,
 * and DoStop destroys this panel.
 */
using System.Linq;
using RSG;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WeaponShopMediator : BaseMediator
{
    [SerializeField] private RectTransform adapter;
    [SerializeField] private Button closeBtn;
    [SerializeField] private Text titleTxt;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private GameObject content;
    [SerializeField] private GameObject preItem;

    [SerializeField] private CurrencyViewMediator currenctMediator;

    public override IPromise DoInit()
    {
        ScreenAdapter.BottomAdapter(adapter, -Config.BannerHeight);
        ScreenAdapter.TopAddAdapter(adapter, -Config.NotchHeight);
        // Keeps weapon-type equipment only, excluding the Boss weapon type. Item views appear in
        // the order the config values are enumerated.
        var itemConfigs = app.configData.itemConfig.Values.ToList()
            .FindAll(item => item.EquipType == EquipType.Weapon && item.WeaponType != WeaponType.Boss);
        var count = itemConfigs.Count;
        for (var i = 0; i < count; i++)
        {
            var shopItem = Instantiate(preItem, content.transform).GetComponent<WeaponShopItemMediator>();
            system.AddMediator(shopItem);
            shopItem.setData(itemConfigs[i]);
        }

        app.touchSystem.Regist(closeBtn, onCloseClick);
        system.AddMediator(currenctMediator);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
    }

    private void onCloseClick()
    {
        // Closing goes through the stage rather than destroying the panel directly. The panel
        // itself is destroyed in DoStop.
        stage.RemoveBean(system);
    }
}
