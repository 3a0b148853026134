/*
 * Drives one row of the weapon shop for a single item config. setData stores the config and
 * rebuilds the row: name, fight value, level (ID minus 10000) and icon, plus either a purchase
 * button or a lock message, depending on whether the ID is above the merge data's unlock ID. Each
 * rebuild decides whether the row is priced in diamonds or coins, and that flag steers both the
 * price label and the purchase path. The price also refreshes on buy-count-change, from DoInit
 * until DoStop unregisters it.
 */
using System.Numerics;
using RSG;
using UnityEngine;
using UnityEngine.UI;

public class WeaponShopItemMediator : BaseMediator
{
    [SerializeField]
    private Sprite[] costSprites = new Sprite[2];//0:金币；1：钻石
    
    [SerializeField]
    private Sprite[] bgSprites = new Sprite[2];//0:解锁；1：未解锁
    
    [SerializeField]
    private Image Bg;
    
    [SerializeField]
    private Image weaponImg;

    [SerializeField]
    private Button purchaseBtn;
    
    [SerializeField]
    private Text coinTxt;
    [SerializeField]
    private Image costImg;
    [SerializeField]
    private Text lockTxt;

    [SerializeField]
    private Text weaponName;

    [SerializeField]
    private Text fightTxt;
    
    [SerializeField]
    private Text fightNum;

    [SerializeField]
    private Text Level;
    
    [SerializeField]
    private Sprite unlock;
    
    
    /// <summary>
    /// Stays null until setData runs; OnLanguageChange checks it before rebuilding.
    /// </summary>
    private ItemConfig _data;

    private ItemInfo itemInfo;
    private bool _isDiamond = false;

    public override IPromise DoInit()
    {
        app.touchSystem.Regist(this.purchaseBtn, onPurchaseBtnClick);
        app.appData.mergeData.regist("buy-count-change", OnBuyCountChangeUpdate);
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.appData.mergeData.unregist("buy-count-change", OnBuyCountChangeUpdate);
        Destroy(this.gameObject);
        return base.DoStop();
    }

    public void setData(ItemConfig data)
    {
        _data = data;
        UpdateUI();
    }

    private void UpdateUI()
    {
        weaponName.text = AppData.GetLangStr(_data.Name);
        fightNum.text = calFightNum().ToString();
        Level.text=(_data.ID - 10000).ToString();
        
        weaponImg.sprite = app.assetSystem.LoadItemIconAsset(_data.Icon);
        weaponImg.overrideSprite = null;
        Bg.sprite = bgSprites[0];
        isShowBtn(true);
        _isDiamond = false;
        // Diamond pricing applies only to weapons exactly 3 or 4 levels below the merge level and
        // at level 5 or above. Merge level 9 prices levels 5 and 6 in diamonds, while merge level
        // 7 gives levels 3 and 4, which stay on coins.
        var weaponLevel = _data.ID - 10000 ;
        if (weaponLevel == app.appData.mergeData.MergeLevel - 3||weaponLevel == app.appData.mergeData.MergeLevel - 4)
        { 
            if (weaponLevel >= 5 )
            {
                _isDiamond = true;
            }
        }

        // A locked row counts down to the merge level that is needed. The weapon at the merge
        // level asks for +3, one below for +2 and two below for +1; merge level 6 with weapon
        // level 5 shows 8. Any other locked level shows the generic locked text and clears the
        // price.
        if (_data.ID > app.appData.mergeData.UnlockId)
        {
            if (weaponLevel == app.appData.mergeData.MergeLevel)
            {
                this.lockTxt.text =string.Format(AppData.GetLangStr("weaponShopItem_mergeLvLimit"),app.appData.mergeData.MergeLevel + 3) ;
            }
            else if (weaponLevel == app.appData.mergeData.MergeLevel - 1)
            {
                this.lockTxt.text = string.Format(AppData.GetLangStr("weaponShopItem_mergeLvLimit"),app.appData.mergeData.MergeLevel + 2) ;
            }
            else if (weaponLevel == app.appData.mergeData.MergeLevel - 2)
            {
                this.lockTxt.text =  string.Format(AppData.GetLangStr("weaponShopItem_mergeLvLimit"),app.appData.mergeData.MergeLevel + 1) ;
            }
            else
            {
                this.coinTxt.text = "";
                this.lockTxt.text = AppData.GetLangStr("weaponShopItem_locked");
            }

            isShowBtn(false);
            Bg.sprite = bgSprites[1];
            // Locked items show the lock art over the icon; a refresh clears it above.
            weaponImg.overrideSprite = unlock;
        }

        weaponImg.SetNativeSize();
        OnBuyCountChangeUpdate(null);
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        if (_data != null)
        {
            UpdateUI();
        }
    }

    /// <summary>
    /// Builds an item at quantity 1 for this config, sets up its skills and attributes, and returns
    /// its fight value. The item is kept in itemInfo.
    /// </summary>
    private double calFightNum()
    {
        itemInfo = ItemUtils.CreateItem(app, _data.ID, 1, 0, 0);
        SkillUtils.InitItemSkills(app, itemInfo);
        AttributeUtils.RefreshSingleAttribute(itemInfo);
        return itemInfo.fight;
    }

    private void isShowBtn(bool isShow)
    {
        this.lockTxt.gameObject.SetActive(!isShow);
        this.purchaseBtn.gameObject.SetActive(isShow);
        this.coinTxt.gameObject.SetActive(isShow);
    }

    public void onPurchaseBtnClick()
    {
        // The diamond price also takes gameConfig[36]. If diamonds fall short, the diamond shop
        // opens; if coins fall short, the coin shop opens.
        if (_isDiamond)
        {
            var addConfig = app.configData.gameConfig[36];
            int price = app.appData.mergeData.GetDiamondPrice(_data.ID, _data.Diamond, addConfig.Value);

            if (app.appData.userInfo.diamonds >= price)
            {
                DoPurchase();
            }
            else
            {
                this.stage.AddSystem(new BuyDiamondSystem());
            }
        }
        else
        {
            BigInteger currentPrice = app.appData.mergeData.GetCurrentPrice(_data.ID, _data.Gold);
            if (BigInteger.Parse(app.appData.userInfo.coin) - currentPrice >= 0)
            {
                DoPurchase();
            }
            else
            {
                this.stage.AddSystem(new BuyCoinSystem());
            }
        }
    }

    private void DoPurchase()
    {
        // A purchase goes ahead only while the board has an empty slot; otherwise the slot-full
        // tip shows.
        if (app.appData.mergeData.GetEmptySlot() != null)
        {
            new BuyWeaponCmd(app).Send(_data.ID, _isDiamond)
                                 .Then(v =>
                                       {
                                           app.tipsSystem.Show(AppData.languageData.GetString("weaponShop_buySuccess"));
                                           OnBuyCountChangeUpdate(null);
                                       });
        }
        else
        {
            app.tipsSystem.Show(AppData.languageData.GetString("comp_slotFull"));
        }
    }

    /// <summary>
    /// Shows the diamond price as a plain integer and the coin price through BigNumUtils with one
    /// decimal, and switches the cost icon to match.
    /// </summary>
    private void OnBuyCountChangeUpdate(object[] args)
    {
        if (_isDiamond)
        {
            var addConfig = app.configData.gameConfig[36];
            coinTxt.text = app.appData.mergeData.GetDiamondPrice(_data.ID, _data.Diamond, addConfig.Value).ToString();
            costImg.sprite = costSprites[1];
        }
        else
        {
            coinTxt.text = BigNumUtils.ToString(app.appData.mergeData.GetCurrentPrice(_data.ID, _data.Gold), 1);
            costImg.sprite = costSprites[0];
        }
    }
}
