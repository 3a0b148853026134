/// <summary>
/// Holds data for the battle loading screen; setting progress to a new value stores it and raises
/// PROGRESS_CHANGE, while setting an equal value raises nothing.
/// </summary>
public class BattleLoadingData : IData {

    public string txt;
    public float time;
    public BattleType battleType;

    public int trialEquipSkin;
    public int trialHeroSkin;
    public int trialHeroID;

    public const string PROGRESS_CHANGE = "progress-change";
    private float _progress;
    public float progress {
        get { return _progress; }
        set {
            if (_progress != value) {
                _progress = value;
                changeProperty(PROGRESS_CHANGE);
            }
        }
    }
}
