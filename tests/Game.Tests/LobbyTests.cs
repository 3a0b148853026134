/*
 * Drives the game through Host, which can boot, step time, tap, drag and type by hierarchy path,
 * and checks both appData state and the text dump from Host.Screen(). Lobby boots the game and
 * runs it for one step of Run time so the lobby UI exists before a test touches it. Put writes an
 * Equip item for a weapon id straight into a merge slot and commits it, skipping any purchase.
 * Most tests tap a button that opens a view, advance one 1/30 s frame so the view is built, then
 * tap inside it. Tests that call Restart and then Boot or Lobby again check what survives a
 * relaunch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests : GameTest
{
    /// <summary>
    /// Prefix for objects under the merge board view; Host.Tap and Host.Drag take this path plus a
    /// child name such as "slots0" or "buyBtn".
    /// </summary>
    private const string Board = "GameApp/uiLayer/WeaponCompoundView(Clone)/";

    private GameApp Lobby()
    {
        GameApp app = Boot();
        Host.Run(1);
        return app;
    }

    private static void Put(GameApp app, int slot, int weapon)
    {
        var item = new PropItemInfo(ItemType.Equip, weapon, 1);
        // The item gets its config entry from itemConfig under the same id as the weapon, and
        // commit then applies the slot change.
        item.config = app.configData.itemConfig[weapon];
        app.appData.mergeData.slots[slot].propItemInfo = item;
        app.appData.mergeData.slots[slot].commit();
    }

    [Fact]
    public void BuyingAWeaponPaysItsPriceAndPutsItOnTheBoard()
    {
        GameApp app = Lobby();
        Host.Tap(Board + "buyBtn");
        // One frame after the tap lets the board redraw before Screen is read; the coin check does
        // not need it.
        Host.Frame(1f / 30);

        // Coins are stored as a string: the starting 1000 minus the first price of 100 gives
        // "900".
        Assert.Equal("900", app.appData.userInfo.coin);
        Assert.Equal(10001, app.appData.mergeData.slots[0].propItemInfo.PropId);
        // Screen is an indented tree of names, and "<...>" holds the sprite shown, so this checks
        // that slot 0 displays the bought weapon's icon.
        Assert.Contains("slots0\n        Icon <item_10001>", Host.Screen());
    }

    [Fact]
    public void TheBuyButtonShowsThePriceTheNextTapCharges()
    {
        GameApp app = Lobby();
        Assert.Contains("price \"100\"", Host.Screen());

        Host.Tap(Board + "buyBtn");
        Host.Frame(1f / 30);

        // After one purchase the label rises from 100 to 107, and the next tap charges exactly
        // that: 900 - 107 = 793.
        Assert.Contains("price \"107\"", Host.Screen());
        Host.Tap(Board + "buyBtn");
        Assert.Equal("793", app.appData.userInfo.coin);
    }

    [Fact]
    public void TheLobbyShowsTheDansStarsOnceAfterAPurchase()
    {
        Lobby();
        Host.Tap(Board + "buyBtn");
        Host.Frame(1f / 30);

        // Splitting on the marker gives one more part than there are matches, so 4 parts means
        // exactly three starImg(Clone) objects after the purchase.
        Assert.Equal(4, Host.Screen().Split("starImg(Clone)").Length);
    }

    [Fact]
    public void AWeaponLetGoOffTheBoardStaysWhereItWas()
    {
        GameApp app = Lobby();
        var slots = app.appData.mergeData.slots;
        Put(app, 0, 10001);
        Put(app, 1, 10001);

        // A drop back onto the same slot and a drop onto the buy button both have to leave the
        // dragged weapon in its slot.
        Host.Drag(Board + "slots0", Board + "slots0");
        Host.Drag(Board + "slots1", Board + "buyBtn");

        Assert.Equal(10001, slots[0].propItemInfo.PropId);
        Assert.Equal(10001, slots[1].propItemInfo.PropId);
    }

    [Fact]
    public void TheWeaponShopSellsUpToThreeLevelsBelowTheMergeLevel()
    {
        GameApp app = Lobby();
        // With merge level 6 and ample coins, shop row #3 sells weapon 10003 and row #4 stays
        // locked with a "Merge level 7 needed" label.
        app.appData.mergeData.MergeLevel = 6;
        app.appData.userInfo.coin = "100000";
        Host.Tap(Board + "shopBtn");
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/WeaponShop(Clone)/content/preItem(Clone)#3/purchaseBtn");

        Assert.Equal(10003, app.appData.mergeData.slots[0].propItemInfo.PropId);
        Assert.Contains("preItem(Clone)#4\n          Bg <bgSprites1>\n          weaponImg <unlock>\n          costImg <costSprites0>\n          lockTxt \"Merge level 7 needed\"", Host.Screen());
    }

    [Fact]
    public void TooFewCoinsForAWeaponShopRowOfferCoins()
    {
        GameApp app = Lobby();
        app.appData.userInfo.coin = "0";
        Host.Tap(Board + "shopBtn");
        Host.Frame(1f / 30);

        // The path carries no "#n" suffix, so it names the first preItem row.
        Host.Tap("GameApp/uiLayer/WeaponShop(Clone)/content/preItem(Clone)/purchaseBtn");
        Host.Frame(1f / 30);

        Assert.Contains("BuyCoin(Clone)", Host.Screen());
        // A failed purchase only opens the coin offer; slot 0 stays empty.
        Assert.Null(app.appData.mergeData.slots[0].propItemInfo);
    }

    [Fact]
    public void AWeaponDroppedOnTheDeleteButtonIsSoldForItsPrice()
    {
        GameApp app = Lobby();
        Put(app, 0, 10001);

        Host.Drag(Board + "slots0", Board + "deleteBtn");

        Assert.Null(app.appData.mergeData.slots[0].propItemInfo);
        // Dropping on deleteBtn empties the slot and adds the configured Price to the starting
        // 1000 coins.
        Assert.Equal((1000 + app.configData.itemConfig[10001].Price).ToString(), app.appData.userInfo.coin);
    }

    [Fact]
    public void AVideoBoxComesOnceLevelThreeIsMergedAndGivesAWeaponForAVideo()
    {
        GameApp app = Lobby();
        var slots = app.appData.mergeData.slots;
        app.appData.mergeData.MergeLevel = 3;
        // Once MergeLevel is 3, running 61 units of Run time puts a VIDEO_BOX item in slot 0;
        // tapping it and taking the reward turns it into weapon 10001.
        Host.Run(61);
        Assert.Equal(MergeData.VIDEO_BOX, slots[0].propItemInfo.PropId);

        Host.Tap(Board + "slots0");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/uiLayer/VideoBoxReward(Clone)/btnGetReward");
        Host.Frame(1f / 30);

        Assert.Equal(10001, slots[0].propItemInfo.PropId);
    }

    [Fact]
    public void AWeaponBoxOpensIntoAWeaponOnlyWhileASlotIsEmpty()
    {
        GameApp app = Lobby();
        var slots = app.appData.mergeData.slots;
        app.appData.mergeData.MergeLevel = 5;
        // Fills slots 1 to unlockIndex so that slot 0, which holds the box, is the only occupied
        // slot without a free neighbour.
        for (int i = 1; i <= app.appData.mergeData.unlockIndex; i++)
        {
            Put(app, i, 10001);
        }
        slots[0].propItemInfo = new PropItemInfo(ItemType.Weapon_Box, 1001, 1);
        slots[0].propItemInfo.config = app.configData.itemConfig[1001];
        slots[0].commit();

        Host.Tap(Board + "slots0");
        // With no empty slot, the tap leaves the box unopened.
        Assert.Equal(1001, slots[0].propItemInfo.PropId);

        // Clearing slot 1 without calling commit is enough for the next tap to find space and open
        // the box into 10001.
        slots[1].propItemInfo = null;
        Host.Tap(Board + "slots0");
        Assert.Equal(10001, slots[0].propItemInfo.PropId);
    }

    [Fact]
    public void TheFlightBoxGivesTenWeaponsWorthOfCoinsAfterAVideo()
    {
        GameApp app = Lobby();
        // Puts the guide at its last step before the two Run steps in which the flight box is
        // expected to appear.
        app.appData.guideData.closeIndex = GuideData.LAST_STEP;
        Host.Run(2);

        Host.Tap("GameApp/uiLayer/FlightBox(Clone)/box/BtnBox");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/uiLayer/FlightBoxReward(Clone)/btnGet");

        // Coins go from 1000 to 2000, which is ten of the 100-coin first purchase, and the box
        // button is then gone.
        Assert.Equal("2000", app.appData.userInfo.coin);
        Assert.DoesNotContain("BtnBox", Host.Screen());
    }

    [Fact]
    public void ADropMergesEqualWeaponsMovesOntoAnEmptySlotAndLeavesOthers()
    {
        GameApp app = Lobby();
        var slots = app.appData.mergeData.slots;
        Put(app, 0, 10001);
        Put(app, 1, 10001);
        Put(app, 2, 10002);

        // Weapons of different levels do not merge, and neither slot changes.
        Host.Drag(Board + "slots0", Board + "slots2");
        Assert.Equal(10001, slots[0].propItemInfo.PropId);
        Assert.Equal(10002, slots[2].propItemInfo.PropId);

        // Two 10001 weapons merge into one 10002 in the target slot, the source slot empties, and
        // MergeLevel rises to 2.
        Host.Drag(Board + "slots0", Board + "slots1");
        Assert.Null(slots[0].propItemInfo);
        Assert.Equal(10002, slots[1].propItemInfo.PropId);
        Assert.Equal(2, app.appData.mergeData.MergeLevel);

        // Closes the new-weapon popup that the first merge opens before dragging again.
        Host.Tap("GameApp/uiLayer/NewWeaponReward(Clone)/btnClose");
        // A drop onto an empty slot moves the weapon there.
        Host.Drag(Board + "slots1", Board + "slots5");
        Assert.Null(slots[1].propItemInfo);
        Assert.Equal(10002, slots[5].propItemInfo.PropId);
    }

    [Fact]
    public void APurchaseIsRecordedOnlyWhenThePlatformAnswersPaid()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/IAP");
        Host.Frame(1f / 30);
        string buy = "GameApp/uiLayer/IAPView(Clone)/items0/Btn";

        // Tapping buy alone rewards nothing until the platform reports back through PayCallBack.
        Host.Tap(buy);
        Host.Run(1);
        Assert.True(app.appData.iapData.products.TrueForAll(p => !p.isIapRewarded));
        // Result "0" is not a payment: diamonds stay at the starting 50 and ad removal stays off.
        app.Android_Call.PayCallBack("0");
        Host.Frame(1f / 30);
        Assert.False(app.adSystem.IsAdWipe());
        Assert.Equal(50, app.appData.userInfo.diamonds);

        Host.Tap(buy);
        // Result "1" is a payment, and the Boot after Restart shows that the ad removal was saved.
        app.Android_Call.PayCallBack("1");
        Restart();
        app = Boot();
        Assert.True(app.adSystem.IsAdWipe());
    }

    [Fact]
    public void AnUnlockedWeaponSkinIsStillUnlockedAfterARestart()
    {
        GameApp app = Lobby();
        // Gives 12 of item 20003. Unlocking row #2 sets skin 5001 for the sword to state 1 and
        // leaves 2 of the item, so that unlock costs 10.
        app.appData.itemData.AddItem(ItemUtils.CreateItem(app, 20003, 12));
        Host.Tap("Canvas/weaponSkin");
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/WeaponSkin(Clone)/contain/itemPrefab(Clone)#2/BtnLock");
        Restart();
        app = Boot();

        Assert.Equal(1, WeaponSkinData.GetSkinById(app.appData.weaponSkinData.weaponSkins[WeaponType.Sword], 5001).state);
        Assert.Equal(2, app.appData.itemData.GetItemByConfigId(20003).count);
    }

    [Fact]
    public void ATaskCompletesAtItsCountAndPaysOnce()
    {
        GameApp app = Lobby();
        for (int i = 0; i < 3; i++)
        {
            // Three Daily_Battle_Win updates bring the task to its count.
            new UpdateTaskCmd(app).Send(TaskConditionType.Daily_Battle_Win, 0, 1);
        }
        Assert.True(app.appData.taskData.HasCompletedTask());
        Host.Tap("Canvas/task");
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/Task(Clone)/btnClaims0");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);

        // Diamonds go from 50 to 70. The claim clears the completed flag and removes the claim
        // button, so the task cannot pay a second time.
        Assert.Equal(70, app.appData.userInfo.diamonds);
        Assert.False(app.appData.taskData.HasCompletedTask());
        Assert.DoesNotContain("btnClaims0", Host.Screen());
    }

    [Fact]
    public void SigningInAdvancesTheDayAndPaysItsRewardOnce()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/sign");
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/Sign(Clone)/BtnParent/btnSign");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);

        // Signing in sets the day to 1 and coins to 1500, i.e. 500 on top of the starting 1000.
        Assert.Equal(1, app.appData.signInfo.day);
        Assert.Equal("1500", app.appData.userInfo.coin);
        Assert.DoesNotContain("btnSign", Host.Screen());
        Restart();
        app = Lobby();
        // After the restart the day is still 1, so the sign-in is neither lost nor applied again.
        Assert.Equal(1, app.appData.signInfo.day);
    }

    [Fact]
    public void BuyingCoinsPaysThemOnce()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/addCoin");
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/BuyCoin(Clone)/btnReceive");
        Host.Frame(1f / 30);

        // One claim adds 208 to the starting 1000 and closes the view.
        Assert.Equal("1208", app.appData.userInfo.coin);
        Assert.DoesNotContain("BuyCoin(Clone)", Host.Screen());
    }

    private const string Settings = "GameApp/uiLayer/Setting(Clone)/";

    [Fact]
    public void TheSettingsMusicIconsFollowTheSavedMusicAfterARestart()
    {
        Lobby();
        Host.Tap("Canvas/setting");
        Host.Frame(1f / 30);
        Host.Tap(Settings + "Music");

        Restart();
        Lobby();
        Host.Tap("Canvas/setting");
        Host.Frame(1f / 30);
        // The toggled music stays off after the restart, shows its closed icon, and the sound
        // switch stays on.
        Assert.Contains("Music [toggle off]\n      MusicClose\n      Sound [toggle on]\n      SoundOpen\n", Host.Screen());
    }

    [Fact]
    public void TheNameChangeIsSaved()
    {
        Lobby();
        Host.Tap("Canvas/setting");
        Host.Frame(1f / 30);
        Host.Tap(Settings + "btnName");
        Host.Frame(1f / 30);

        // Types the new nick into the input field before confirming with btnOk.
        Host.Type("GameApp/uiLayer/ChangeName(Clone)/inputField", "Heroine");
        Host.Tap("GameApp/uiLayer/ChangeName(Clone)/btnOk");
        Restart();

        Assert.Equal("Heroine", Lobby().appData.userInfo.nick);
    }

    [Fact]
    public void TheLanguageButtonMovesToTheNextLanguageAndSavesIt()
    {
        Lobby();
        // The language is read from the static AppData.languageData, not from this app instance.
        LanguageType before = AppData.languageData.LanguageType;
        Host.Tap("Canvas/setting");
        Host.Frame(1f / 30);

        Host.Tap(Settings + "btnLanguage");
        Restart();
        Lobby();

        // The button cycles through three languages, and the modulo wraps the last one back to the
        // first: index 2 becomes 0.
        Assert.Equal((LanguageType)(((int)before + 1) % 3), AppData.languageData.LanguageType);
    }

    [Fact]
    public void TheDoubleClaimOfAnOfferPaysTwice()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/addCoin");
        Host.Frame(1f / 30);
        // The coin double is tapped without a frame before the next view opens. Expected totals:
        // 1000 + 2 × 208 = 1416 coins and 50 + 40 = 90 diamonds.
        Host.Tap("GameApp/uiLayer/BuyCoin(Clone)/btnDouble");
        Host.Tap("Canvas/addDiamond");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/uiLayer/BuyDiamond(Clone)/btnDouble");
        Host.Frame(1f / 30);

        Assert.Equal("1416", app.appData.userInfo.coin);
        Assert.Equal(90, app.appData.userInfo.diamonds);
    }

    [Fact]
    public void TheShopSellsInItsCurrenciesOneOfAnOfferAndAChestAtItsNextPrice()
    {
        GameApp app = Lobby();
        var offers = app.appData.shopItemsData.shopItemDatas;
        // No offer in this shop is priced in coins.
        Assert.DoesNotContain(offers, o => o.config.Currency == CurrencyType.Coin);
        Host.Tap("Canvas/shop");
        Host.Frame(1f / 30);
        string shop = "GameApp/uiLayer/TreasureShop(Clone)/";

        // Row items2 is a Vedio-currency offer, and buying it gives exactly one of its item.
        Host.Tap(shop + "items2/BtnBuy");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        // Buying chest 0 changes its displayed price to 100.
        Host.Tap(shop + "chests0/BtnBuy");
        Host.Frame(1f / 30);

        Assert.Equal(CurrencyType.Vedio, offers[2].config.Currency);
        Assert.Equal(1, app.appData.itemData.GetItemByConfigId(offers[2].itemId).count);
        Assert.Contains("Price \"100\"", Host.Screen());
        var chest = app.configData.itemConfig[app.appData.shopBoxesData.list[0].config.ItemID];
        var contents = ((RewardData)app.Stage.GetBean<RewardSystem>().systemData).rewardList;
        // Each reward handed out must match an entry, by item id and count, in one of the boxes
        // listed in the chest's Param.
        Assert.All(contents, r => Assert.Contains(chest.Param, box => app.configData.boxByBoxIdConfigs[box].Exists(b => b.ItemId == r.ItemId && b.ItemNum == r.Count)));
    }

    [Fact]
    public void TheLobbyShowsThePlayersCoinsDiamondsLevelAndDan()
    {
        Lobby();
        string screen = Host.Screen();

        // The 1000 starting coins are shown in short form as "1.00K".
        Assert.Contains("coinTxt \"1.00K\"", screen);
        Assert.Contains("diamondTxt \"50\"", screen);
        Assert.Contains("lvTxt \"1\"", screen);
        Assert.Contains("danTxt \"Dan 1\"", screen);
    }

    [Fact]
    public void WeaponsOnTheBoardEarnCoinsOverTime()
    {
        GameApp app = Lobby();
        Put(app, 0, 10003);
        long income = app.configData.itemConfig[10003].Income;

        // One INCOME_TIME span adds the weapon's configured Income once, and a floating moneyTxt
        // shows "+income".
        Host.Run(MergeData.INCOME_TIME);

        Assert.Equal((1000 + income).ToString(), app.appData.userInfo.coin);
        Assert.Contains("moneyTxt \"+" + income, Host.Screen());
    }

    [Fact]
    public void TheDialGrantsTheRewardItsSpinChose()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/dial");
        Host.Frame(1f / 30);

        // The first tap starts the spin and disables the button, so the second tap must not open a
        // second RewardUI.
        Host.Tap("GameApp/uiLayer/DialUI(Clone)/tryAgainBtn");
        Assert.Contains("tryAgainBtn [button off]", Host.Screen());
        Host.Tap("GameApp/uiLayer/DialUI(Clone)/tryAgainBtn");
        Host.Run(5);
        Assert.DoesNotContain("RewardUI(Clone)#2", Host.Screen());
        var chosen = (RewardData)app.Stage.GetBean<RewardSystem>().systemData;
        var user = app.appData.userInfo;
        // Reads the current holding for a reward id: 666 is the coin string parsed to a number,
        // 888 is diamonds, and any other id is the sum of item counts with that ID.
        long Held(int id) => id == 666 ? long.Parse(user.coin) : id == 888 ? user.diamonds
            : app.appData.itemData.items.Where(i => i.ID == id).Sum(i => (long)i.count);
        // Snapshots each distinct reward id before claiming, so an id that appears twice is
        // counted once. Each holding must then grow by the sum of its reward counts.
        var before = chosen.rewardList.Select(r => r.ItemId).Distinct().ToDictionary(id => id, Held);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);

        Assert.NotEmpty(chosen.rewardList);
        foreach (var pair in before)
        {
            Assert.Equal(pair.Value + chosen.rewardList.Where(r => r.ItemId == pair.Key).Sum(r => (long)r.Count), Held(pair.Key));
        }
    }

    [Fact]
    public void ALevelRewardIsPaidOnceWhenTheLevelIsReached()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/levelReward");
        Host.Frame(1f / 30);
        // Only the level-1 reward is claimable at the start; the level-2 button is off.
        Assert.Contains("btnClaims1 [button off]", Host.Screen());

        Host.Tap("GameApp/uiLayer/LevelReward(Clone)/btnClaims0");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);

        // Claiming moves diamonds from 50 to 55 and marks the first list entry as taken.
        Assert.Equal(55, app.appData.userInfo.diamonds);
        Assert.True(app.appData.levelRewardData.list[0].state);
        Assert.DoesNotContain("btnClaims0 ", Host.Screen());
    }

    [Fact]
    public void AShopFreeRewardIsTakenOnceADay()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/shop");
        Host.Frame(1f / 30);
        string free = "GameApp/uiLayer/TreasureShop(Clone)/frees0/BtnBuy";

        // The second tap on the same free slot must pay nothing, so diamonds end at 50 plus
        // gameConfig[45].Value exactly once.
        Host.Tap(free);
        Host.Frame(1f / 30);
        Host.Tap(free);
        Host.Frame(1f / 30);

        Assert.Equal(50 + app.configData.gameConfig[45].Value, app.appData.userInfo.diamonds);
    }

    [Fact]
    public void TheNewbieEquipmentIsClaimedAfterAVideo()
    {
        GameApp app = Lobby();
        Host.Tap("Canvas/newbie");
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/NewbieEquipView(Clone)/BtnNormal");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);

        // A claim sets newbieEquipTime to 1 and adds at least one equipment item that is not a
        // weapon.
        Assert.Equal(1, app.appData.userInfo.newbieEquipTime);
        Assert.Contains(app.appData.itemData.items, i => i.config.EquipType != EquipType.Weapon);
    }
}
