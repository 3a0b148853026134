/*
 * Tests the framework under the game: stage systems and their mediators, stacked pop-ups, change
 * events that are sent only on commit, UpdateSystem's frame and second ticks, the click sound for
 * registered buttons, and errors thrown inside command promises.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FrameworkTests : GameTest
{
    [Fact]
    public void ASystemRunsItsMediatorAndRemoveBeanStopsBoth()
    {
        GameApp app = Boot();
        app.RunWithStage(new BaseStage());
        var system = new BuyCoinSystem();

        app.Stage.AddSystem(system);
        Host.Frame(1f / 30);
        Assert.Contains("BuyCoin(Clone)", Host.Screen());
        Assert.Equal("208", app.layerSystem.uiLayer.GetComponentInChildren<BuyCoinMediator>().TextNum.text);

        // RemoveBean takes the system off the stage; one frame later its view is gone and GetBean
        // finds nothing.
        app.Stage.RemoveBean(system);
        Host.Frame(1f / 30);
        Assert.DoesNotContain("BuyCoin(Clone)", Host.Screen());
        Assert.Null(app.Stage.GetBean<BuyCoinSystem>());
    }

    [Fact]
    public void StackedPopUpsShowOneAtATime()
    {
        GameApp app = Boot();
        app.RunWithStage(new BaseStage());
        var first = new BuyCoinSystem();
        // AddStackSystem only queues; ShowStackSystem shows the first one queued, and closing it
        // brings up the next.
        app.Stage.AddStackSystem(first);
        app.Stage.AddStackSystem(new BuyDiamondSystem());

        app.Stage.ShowStackSystem();
        Host.Frame(1f / 30);
        Assert.Contains("BuyCoin(Clone)", Host.Screen());
        Assert.DoesNotContain("BuyDiamond(Clone)", Host.Screen());

        Host.Tap("GameApp/uiLayer/BuyCoin(Clone)/btnClose");
        Host.Frame(1f / 30);
        Assert.DoesNotContain("BuyCoin(Clone)", Host.Screen());
        Assert.Contains("BuyDiamond(Clone)", Host.Screen());
    }

    [Fact]
    public void AChangeReachesItsListenersOnlyOnCommitAndNotAfterUnregist()
    {
        GameApp app = Boot();
        var heard = new List<int>();
        System.Action<object[]> listener = args => heard.Add(app.appData.userInfo.diamonds);
        app.appData.userInfo.regist(UserInfo.DIAMOND_CHANGE, listener);

        // Two sets before one commit send a single event, heard with the last value, 80.
        app.appData.userInfo.diamonds = 70;
        app.appData.userInfo.diamonds = 80;
        Assert.Empty(heard);
        app.appData.userInfo.commit();
        Assert.Equal(new[] { 80 }, heard);

        // After unregist, a later commit reaches nobody, so heard keeps its one entry.
        app.appData.userInfo.unregist(UserInfo.DIAMOND_CHANGE, listener);
        app.appData.userInfo.diamonds = 90;
        app.appData.userInfo.commit();
        Assert.Single(heard);
    }

    private class Ticks : UpdateAble
    {
        public int frames;
        public int seconds;
        public void frameUpdate(float delta) { frames++; }
        public void secondUpdate() { seconds++; }
    }

    [Fact]
    public void UpdateSystemGivesOneSecondTickForALongFrame()
    {
        var updates = new UpdateSystem();
        var ticks = new Ticks();
        updates.regist(ticks);

        // The 2.5-second frame gives one second tick, not two. After it, 0.4 gives none and 0.2
        // gives the second, as if 0.5 had carried over (0.9, then 1.1). Each Update gives one
        // frame tick.
        updates.Update(2.5f);
        updates.Update(0.4f);
        Assert.Equal(1, ticks.seconds);
        updates.Update(0.2f);

        Assert.Equal(3, ticks.frames);
        Assert.Equal(2, ticks.seconds);
    }

    [Fact]
    public void ATapOnARegisteredButtonPlaysTheClickBeforeTheHandler()
    {
        GameApp app = Boot();
        var button = new GameObject("button").AddComponent<UnityEngine.UI.Button>();
        bool soundFirst = false;
        // The handler records whether the click sound is already playing when it runs.
        app.touchSystem.Regist(button, () => soundFirst = app.audioSystem.soundAudioSource.isPlaying);

        Host.Tap("button");

        Assert.True(soundFirst);
    }

    [Fact]
    public void AThrowInACommandsHandlerIsLoggedAsAnError()
    {
        GameApp app = Boot();

        // The exception thrown in Then does not reach the test; it must show up as the only entry
        // in Host.Errors.
        new DoSignCmd(app).Send().Then(v => throw new System.InvalidOperationException("handler"));

        Assert.Equal("handler", Assert.Single(Host.Errors).Message);
    }
}
