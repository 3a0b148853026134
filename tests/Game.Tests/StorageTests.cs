/*
 * Checks that LocalStorageSystem values, AssetSystem load caching and AudioSystem switches and
 * volumes behave as expected. The storage and audio tests write values, call Restart, then build a
 * fresh instance to read them back, so only persisted state can pass.
 */
using System;
using UnityEngine;
using Xunit;

public class StorageTests : GameTest
{
    [Fact]
    public void LocalStorageKeepsValuesAcrossARestart()
    {
        var storage = new LocalStorageSystem();
        var date = new DateTime(2026, 12, 13, 8, 30, 0);
        storage.SetInt("coins", 42);
        storage.SetString("name", "hero");
        storage.SetDate("last", date);

        Restart();
        storage = new LocalStorageSystem();

        Assert.Equal(42, storage.GetInt("coins"));
        Assert.Equal("hero", storage.GetString("name"));
        Assert.Equal(date, storage.GetDate("last"));
        // A date that was never set reads as DateTime.MinValue, and NotHasKey reports the key as
        // absent.
        Assert.Equal(DateTime.MinValue, storage.GetDate("never-set"));
        Assert.True(storage.NotHasKey("never-set"));
    }

    [Fact]
    public void AssetCacheAnswersARepeatedPathWithTheSameObject()
    {
        var assets = new AssetSystem();

        // Loading the same path twice must return the same object reference.
        Assert.Same(assets.LoadGameObject("Sign/Prefabs/Sign"), assets.LoadGameObject("Sign/Prefabs/Sign"));
        Assert.Same(assets.LoadSpriteAtlasAsset("Texture/ItemIcon"), assets.LoadSpriteAtlasAsset("Texture/ItemIcon"));
        Assert.Equal("sword", assets.LoadItemIconAsset("sword").name);
        // A missing text asset comes back as null.
        Assert.Null(assets.LoadTextAsset("Config/missing"));
    }

    [Fact]
    public void AudioSettingsKeepTheirSwitchAndVolumeAcrossARestart()
    {
        AudioSystem audio = Host.Boot<AudioSystem>("audioSystem");
        audio.Init(new LocalStorageSystem());
        audio.MusicOn = false;
        audio.SoundVolume = 40;

        Restart();
        audio = Host.Boot<AudioSystem>("audioSystem");
        audio.Init(new LocalStorageSystem());

        Assert.False(audio.MusicOn);
        Assert.True(audio.SoundOn);
        Assert.Equal(40, audio.SoundVolume);
        // Values that were never changed keep their defaults: SoundOn stays true and MusicVolume
        // stays 100.
        Assert.Equal(100, audio.MusicVolume);
        audio.audioMixer.GetFloat("SoundVolume", out float soundLevel);
        // Init pushes the stored sound volume of 40 into the mixer's SoundVolume parameter, which
        // then reads -30.
        Assert.Equal(-30f, soundLevel);
    }
}
