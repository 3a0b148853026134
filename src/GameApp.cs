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
        Android_Call = new Android_Call();
        cpsSystem = new CpsSystem();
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
