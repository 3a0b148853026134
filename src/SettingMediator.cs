/*
 * Settings panel that wires buttons for closing, customer service, privacy, language switching,
 * renaming and code redemption, plus toggles for music and sound. The music and sound toggles
 * write straight to the audio system and swap their open and closed icons. Redemption accepts
 * three fixed codes, each usable once per device through a flag stored under the code itself. Each
 * code rolls the boxes of its own item config into a RewardData shown by a RewardSystem. The
 * service button opens the service panel through the hosting SettingSystem.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingMediator : BaseMediator
{
    [SerializeField]
    private Button btnClose;
    [SerializeField]
    private Button btnService;
    [SerializeField]
    private Button btnPrivacy;
    [SerializeField]
    private Button btnExchange;
    [SerializeField]
    private InputField code;
    [SerializeField]
    private Button btnLanguage;
    [SerializeField]
    private Button btnName;
    [SerializeField]
    private Toggle Music;
    [SerializeField]
    private GameObject MusicClose;
    [SerializeField]
    private GameObject MusicOpen;
    [SerializeField]
    private Toggle Sound;
    [SerializeField]
    private GameObject SoundClose;
    [SerializeField]
    private GameObject SoundOpen;

    /// <summary>
    /// Each constant is both a code the player can type and the local storage key of that code's
    /// used flag.
    /// </summary>
    private const string ld666 = "ld666";
    private const string ld777 = "ld777";
    private const string ld888 = "ld888";
    public override RSG.IPromise DoInit()
    {
        app.touchSystem.Regist(btnClose, OnCloseBtnClick);
        app.touchSystem.Regist(btnService, OnServiceBtnClick);
        app.touchSystem.Regist(btnPrivacy, OnPrivacyBtnClick);
        app.touchSystem.Regist(btnExchange, OnExchangeClick);
        // Each tap moves on to the next language.
        app.touchSystem.Regist(btnLanguage, () => new ChangLanguageCmd(app).Send((LanguageType)(((int)AppData.languageData.LanguageType + 1) % 3)));
        app.touchSystem.Regist(btnName, () => stage.AddSystem(new ChangeNameSystem()));

        // The privacy and service buttons show only when the platform info enables them.
        btnPrivacy.gameObject.SetActive(app.platformSystem.platformInfo.IsHavePrivacy);
        btnService.gameObject.SetActive(app.platformSystem.platformInfo.IsShowSeviceBtn);

        app.touchSystem.Regist(Music, onMusicChanged);
        app.touchSystem.Regist(Sound, onSoundChanged);
        Music.isOn = app.audioSystem.MusicOn;
        Sound.isOn = app.audioSystem.SoundOn;
        return base.DoInit();
    }


    public override RSG.IPromise DoStart()
    {
        app.cpsSystem.EventRequest("920001", "1");
        return base.DoStart();
    }
    public override RSG.IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }

    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
    }

    private void OnCloseBtnClick()
    {
        // Closing removes the owning system from the stage, not just this mediator.
        stage.RemoveBean(system);
    }

    private void OnServiceBtnClick()
    {
        (system as SettingSystem).showService();
    }

    private void OnPrivacyBtnClick()
    {
        app.platformSystem.OpenPrivacy();
    }

    private void OnExchangeClick()
    {
        // Matching uses string.Equals, which is exact and case-sensitive, so surrounding spaces
        // make a code unknown.
        string text = code.text;
        if (string.IsNullOrEmpty(text))
        {
            app.tipsSystem.Show(AppData.languageData.GetString("redem_inputTip"));
        }
        else
        {
            if (text.Equals(ld666))
            {
                // A stored non-zero flag means this device already redeemed the code; otherwise
                // the flag is set to 1 before the reward is rolled.
                if (app.localStorageSystem.GetInt(ld666, 0) != 0)
                {
                    app.tipsSystem.Show(AppData.languageData.GetString("redem_invalidTip"));
                }
                else
                {
                    app.localStorageSystem.SetInt(ld666, 1);
                    app.cpsSystem.EventRequest("920002", "1");
                    GetReward(1040);
                }
            }
            else if (text.Equals(ld777))
            {
                if (app.localStorageSystem.GetInt(ld777, 0) != 0)
                {
                    app.tipsSystem.Show(AppData.languageData.GetString("redem_invalidTip"));
                }
                else
                {
                    app.localStorageSystem.SetInt(ld777, 1);
                    app.cpsSystem.EventRequest("920003", "1");
                    GetReward(1041);
                }
            }
            else if (text.Equals(ld888))
            {
                if (app.localStorageSystem.GetInt(ld888, 0) != 0)
                {
                    app.tipsSystem.Show(AppData.languageData.GetString("redem_invalidTip"));
                }
                else
                {
                    app.localStorageSystem.SetInt(ld888, 1);
                    app.cpsSystem.EventRequest("920004", "1");
                    GetReward(1042);
                }
            }
            else
            {
                app.tipsSystem.Show(AppData.languageData.GetString("redem_errorTip"));
            }
        }
    }

    private void onMusicChanged(bool isOn)
    {
        MusicOpen.SetActive(isOn);
        MusicClose.SetActive(!isOn);
        app.audioSystem.MusicOn = isOn;
    }

    private void onSoundChanged(bool isOn)
    {
        SoundOpen.SetActive(isOn);
        SoundClose.SetActive(!isOn);
        app.audioSystem.SoundOn = isOn;
    }

    /// <summary>
    /// Rolls each box ID in the item config's Param the same way GetNewbieEquipCmd does: box
    /// entries with an empty LevelRange, or one holding the player's level, are picked by weight,
    /// and an ItemId of 0 adds nothing.
    /// </summary>
    private void GetReward(int itemID)
    {
        RewardData rewardData = new RewardData();
        rewardData.rewardList = new System.Collections.Generic.List<RewardInfo>();

        rewardData.getType = 0;
        rewardData.boxType = 0;
        ItemConfig itemConfig = app.configData.itemConfig[itemID];
        {
            for (int i = 0; i < itemConfig.Param.Count; i++)
            {
                RewardInfo reward = new RewardInfo();
                BoxConfig box = Utils.GetItemByWeight(app.configData.boxByBoxIdConfigs[itemConfig.Param[i]].FindAll((BoxConfig box) =>
                {
                    return box.LevelRange.Count == 0 || box.LevelRange.IndexOf(app.appData.userInfo.level) >= 0;
                }));
                if (box.ItemId != 0)
                {

                    reward.ItemId = box.ItemId;
                    reward.Count = box.ItemNum;
                    reward.Level = box.Level;
                    reward.Quality = box.Quality;
                    rewardData.rewardList.Add(reward);
                }
            }
        }

        // The rolled list goes to a RewardSystem added to the stage; this method changes no user
        // data itself.
        stage.AddSystem(new RewardSystem(rewardData));
    }
}
