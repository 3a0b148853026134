/*
 * Checks what the game saves and reads back. Each test changes data directly or through commands
 * such as SaveUserInfoCmd, EquipOnCmd or DoSignCmd. It then restarts on the same data folder with
 * GameTest.Restart and boots again to see what was kept. Some tests edit the saved user_info JSON
 * in LocalStorageSystem between the quit and the boot, moving stored times back to act as time
 * spent away or a new day. Result reads a command's promise value at once.
 */
using System;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class DataTests : GameTest
{
    [Fact]
    public void ANewPlayersDataIsCreatedAndSurvivesARestart()
    {
        GameApp app = Boot();
        Assert.Equal("1000", app.appData.userInfo.coin);
        Assert.Equal(50, app.appData.userInfo.diamonds);
        Assert.Equal(1, app.appData.userInfo.loginCount);
        RoleInfo first = app.appData.roles[0];
        // Status 3 belongs to the hero in use, as ChangingTheHeroIsSaved also checks.
        Assert.Equal(3, first.status);
        Assert.Equal(10001, first.equipInfos[0].itemInfo.ID);
        // Slot 8 of the merge board starts out holding a Merge_Lock item.
        Assert.Equal(ItemType.Merge_Lock, app.appData.mergeData.slots[8].propItemInfo.config.Type);
        app.appData.userInfo.diamonds = 60;
        new SaveUserInfoCmd(app).Send();

        Restart();
        app = Boot();

        Assert.Equal(2, app.appData.userInfo.loginCount);
        Assert.Equal(60, app.appData.userInfo.diamonds);
        Assert.Equal(app.appData.roles[0].roleId, app.appData.userInfo.roldId);
        // After the reload, the equipped item is the very object in the item list, not a separate
        // one.
        Assert.Same(app.appData.itemData.items.Find(i => i.ID == 10001), app.appData.roles[0].equipInfos[0].itemInfo);
        Assert.Equal(1, app.appData.signInfo.group);
    }

    [Fact]
    public void OfflineEarningsComeFromTheBoardsIncomeSinceTheGameWasLeft()
    {
        GameApp app = Boot();
        // Weapon 10001 is put in board slot 0 and the board is saved, so that the board has an
        // Income while the game is away.
        var weapon = new PropItemInfo(ItemType.Equip, 10001, 1);
        weapon.config = app.configData.itemConfig[10001];
        app.appData.mergeData.slots[0].propItemInfo = weapon;
        new SaveMergeCmd(app).Send();

        Restart();
        var storage = new LocalStorageSystem();
        var user = JObject.Parse(storage.GetString("user_info"));
        // The quit stored a positive lastOfflineTime, in ticks.
        Assert.True((long)user["lastOfflineTime"] > 0);
        // Seventy seconds away must pay 10 × Income: with an Income of 3, 30 coins.
        user["lastOfflineTime"] = DateTime.Now.AddSeconds(-70).Ticks;
        storage.SetString("user_info", user.ToString());
        app = Boot();

        Assert.Equal(10 * weapon.config.Income, (long)app.appData.userInfo.offLineCoin);
    }

    [Fact]
    public void TheFirstLoginOfADayRestoresTheVideoCountsAndGivesTheDailyBundleOnce()
    {
        GameApp app = Boot();
        // A bought REWARD_7 and a video count of 5 are saved before the login day is moved back.
        app.appData.iapData.GetProductByProductId(ProductInfo.REWARD_7).isIapRewarded = true;
        new SaveIapCmd(app).Send();
        app.appData.userInfo.VedioCoinMax = 5;
        new SaveUserInfoCmd(app).Send();
        Restart();
        var storage = new LocalStorageSystem();
        var user = JObject.Parse(storage.GetString("user_info"));
        // A lastLoginTime one day back makes the next boot the first login of a new day.
        user["lastLoginTime"] = DateTime.Now.AddDays(-1).Ticks;
        storage.SetString("user_info", user.ToString());

        app = Boot();
        // The new day resets VedioCoinMax to 0 and gives 5 of item 20002; a second boot on the
        // same day still shows 5, so the bundle came once.
        Assert.Equal(0, app.appData.userInfo.VedioCoinMax);
        Assert.Equal(5, app.appData.itemData.GetItemByConfigId(20002).count);
        Restart();
        app = Boot();
        Assert.Equal(5, app.appData.itemData.GetItemByConfigId(20002).count);
        Assert.Equal(1, app.appData.iapData.IAP_Product2_Reward_Count);
    }

    /// <summary>
    /// Gives the value only if the promise resolved while Then was attached; a promise that is
    /// still pending leaves null.
    /// </summary>
    private static object Result(RSG.IPromise<object> promise)
    {
        object result = null;
        promise.Then(v => result = v);
        return result;
    }

    [Fact]
    public void TheSignRewardOfDaySevenIsAHeroAndAChestDayGivesTheChestsContents()
    {
        GameApp app = Boot();
        // Day 6 has been signed already; signing moves it to 7, whose reward must be a role, so
        // its ItemId is a key of roleConfig.
        app.appData.signInfo.day = 6;
        var heroDay = (RewardData)Result(new DoSignCmd(app).Send());
        Assert.Equal(7, app.appData.signInfo.day);
        Assert.Equal(1, heroDay.rewardType);
        Assert.True(app.configData.roleConfig.ContainsKey(heroDay.rewardList[0].ItemId));

        app.appData.signInfo.day = 2;
        var chestDay = (RewardData)Result(new DoSignCmd(app).Send());
        Assert.NotEmpty(chestDay.rewardList);
        Assert.DoesNotContain(chestDay.rewardList, r => r.ItemId == 2001);
    }

    [Fact]
    public void EquippingAndUnequippingMovesAnItemBetweenTheBagAndTheHeroAndSavesBoth()
    {
        GameApp app = Boot();
        // Item 3001 is created and added to the bag, then worn by the first hero.
        ItemInfo boots = ItemUtils.CreateItem(app, 3001, 1, 1, 1);
        app.appData.itemData.AddItem(boots);
        int hero = app.appData.roles[0].roleId;

        new EquipOnCmd(app).Send(boots, hero);
        Assert.True(boots.state);
        Restart();
        app = Boot();
        // After the reload it sits in equipInfos slot 1 with state true, and the hero's
        // criticalDamage reads 200.
        ItemInfo worn = app.appData.roles[0].equipInfos[1].itemInfo;
        Assert.Equal(3001, worn.ID);
        Assert.True(worn.state);
        Assert.Equal(200, app.appData.roles[0].GetComponent<AttributeComponent>().criticalDamage.value);

        // Taking it off empties slot 1 and sets the bag item's state to false, which holds after
        // another restart.
        new EquipOffCmd(app).Send(worn);
        Restart();
        app = Boot();
        Assert.Null(app.appData.roles[0].equipInfos[1].itemInfo);
        Assert.False(app.appData.itemData.GetItemByConfigId(3001).state);
    }

    [Fact]
    public void SellingEquipmentPaysItsPrice()
    {
        GameApp app = Boot();
        ItemInfo boots = ItemUtils.CreateItem(app, 3001, 1, 1, 1);
        app.appData.itemData.AddItem(boots);

        new SellEquipCmd(app).Send(new System.Collections.Generic.List<ItemInfo> { boots });

        // Selling pays in diamonds: the starting 50 plus the item's Price, and the item leaves the
        // bag.
        Assert.Equal(50 + boots.config.Price, app.appData.userInfo.diamonds);
        Assert.Null(app.appData.itemData.GetItemByConfigId(3001));
    }

    [Fact]
    public void ChangingTheHeroIsSaved()
    {
        GameApp app = Boot();
        RoleInfo second = app.appData.roles[1];
        new ChangeUseHeroCmd(app).Send(second);

        Restart();
        app = Boot();
        Assert.Equal(second.roleId, app.appData.userInfo.roldId);
        // The second hero, once in use, gets status 3.
        Assert.Equal(3, app.appData.roles[1].status);
    }

    [Fact]
    public void ADanRewardIsPaidOnce()
    {
        GameApp app = Boot();
        Host.Run(1);
        Host.Tap("Canvas/dan");
        Host.Frame(1f / 30);
        string danReward = "GameApp/uiLayer/DanRewardUI(Clone)/ItemContent/DanItem(Clone)/BtnReward";
        // The first claim pays 10 diamonds (50 to 60) once the reward popup is closed; a second
        // tap opens no RewardSystem and pays nothing.
        Host.Tap(danReward);
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);
        Assert.Equal(60, app.appData.userInfo.diamonds);

        Host.Tap(danReward);
        Host.Frame(1f / 30);
        Assert.Null(app.Stage.GetBean<RewardSystem>());
        Assert.Equal(60, app.appData.userInfo.diamonds);
    }
}
