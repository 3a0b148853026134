using RSG;
using UnityEngine;

/// <summary>
/// The game's start: the boot scene's one object. It keeps its object across scenes, creates the
/// systems from its views, and runs the stages.
/// </summary>
public class GameApp : BaseApp
{
    [SerializeField] private RectTransform baseLayer;
    [SerializeField] private RectTransform uiLayer;
    [SerializeField] private RectTransform topLayer;
    [SerializeField] private GameObject globalMask;
    [SerializeField] private GameObject tips;
    [SerializeField] private GameObject transition;

    public CpsSystem cpsSystem;
    public AdSystem adSystem;
    public ConfigData configData;
    public AppData appData;

    public BaseStage Stage { get; private set; }

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        assetSystem = new AssetSystem();
        localStorageSystem = new LocalStorageSystem();
        updateSystem = new UpdateSystem();
        layerSystem = new LayerSystem(baseLayer, uiLayer, topLayer, globalMask);
        tipsSystem = new TipsSystem(tips);
        transitionSystem = new TransitionSystem(transition);
        audioSystem.Init(localStorageSystem);
        touchSystem = new TouchSystem(this);
        cpsSystem = new CpsSystem();
        platformSystem = new PlatformSystem(this);
        adSystem = new AdSystem(this);
        configData = new ConfigData(assetSystem);
        AppData.languageData = new LanguageData(configData.languageConfigs);
        AppData.languageData.LanguageType = (LanguageType)localStorageSystem.GetInt(ChangLanguageCmd.LANGUAGE_KEY, (int)Config.LanguageType);
        appData = new AppData();
        new GetAppDataCmd(this).Send();
        updateSystem.regist(new StatisticsSystem(this, cpsSystem, appData.userInfo));
    }

    /// <summary>
    /// Records when the game was left, for the offline earnings of the next start.
    /// </summary>
    private void OnApplicationQuit()
    {
        appData.userInfo.lastOfflineTime = System.DateTime.Now.Ticks;
        new SaveUserInfoCmd(this).Send();
    }

    private void Start()
    {
        RunWithStage(new LobbyStage(), new LobbyStageData());
    }

    private void Update()
    {
        updateSystem.Update(Time.deltaTime);
    }

    /// <summary>
    /// Stops the running stage with its systems and mediators, then inits and starts the next
    /// with its data.
    /// </summary>
    public void RunWithStage(BaseStage stage, IData data = null)
    {
        if (Stage != null)
        {
            Stage.DoStop();
        }
        Stage = stage;
        stage.app = this;
        stage.stageData = data;
        stage.DoInit().Then(() => stage.DoStart());
    }
}
