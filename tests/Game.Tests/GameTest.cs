using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on a clean engine with its own empty data folder.</summary>
public abstract class GameTest : IDisposable
{
    private readonly string dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
        Host.Reset();
        GMConfig.AI_Career = CareerType.Normal;
        GMConfig.AI_COUNT = -1;
        Config.openGm = false;
    }

    /// <summary>Starts the game as the player does, and runs its first frame.</summary>
    protected GameApp Boot()
    {
        GameApp app = Host.Boot<GameApp>("GameApp");
        Host.Frame(1f / 30);
        Assert.Empty(Host.Errors);
        return app;
    }

    /// <summary>Quits and starts again on the same data folder: what was saved is read back.</summary>
    protected void Restart()
    {
        Host.Quit();
        Host.Reset();
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(dataDir))
        {
            Directory.Delete(dataDir, true);
        }
    }
}
