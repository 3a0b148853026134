using System;
using Newtonsoft.Json.Linq;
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
        Assert.Equal(3, first.status);
        Assert.Equal(10001, first.equipInfos[0].itemInfo.ID);
        Assert.Equal(ItemType.Merge_Lock, app.appData.mergeData.slots[8].propItemInfo.config.Type);
        app.appData.userInfo.diamonds = 60;
        new SaveUserInfoCmd(app).Send();

        Restart();
        app = Boot();

        Assert.Equal(2, app.appData.userInfo.loginCount);
        Assert.Equal(60, app.appData.userInfo.diamonds);
        Assert.Equal(app.appData.roles[0].roleId, app.appData.userInfo.roldId);
        Assert.Same(app.appData.itemData.items.Find(i => i.ID == 10001), app.appData.roles[0].equipInfos[0].itemInfo);
        Assert.Equal(1, app.appData.signInfo.group);
    }

    [Fact]
    public void OfflineEarningsComeFromTheBoardsIncomeSinceTheGameWasLeft()
    {
        GameApp app = Boot();
        var weapon = new PropItemInfo(ItemType.Equip, 10001, 1);
        weapon.config = app.configData.itemConfig[10001];
        app.appData.mergeData.slots[0].propItemInfo = weapon;
        new SaveMergeCmd(app).Send();

        Restart();
        var storage = new LocalStorageSystem();
        var user = JObject.Parse(storage.GetString("user_info"));
        Assert.True((long)user["lastOfflineTime"] > 0);
        user["lastOfflineTime"] = DateTime.Now.AddSeconds(-70).Ticks;
        storage.SetString("user_info", user.ToString());
        app = Boot();

        Assert.Equal(10 * weapon.config.Income, (long)app.appData.userInfo.offLineCoin);
    }
}
