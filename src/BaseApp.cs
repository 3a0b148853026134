using UnityEngine;

/// <summary>
/// The app's systems, reached by every part of the game through app.
/// </summary>
public class BaseApp : MonoBehaviour
{
    public AssetSystem assetSystem;
    public LocalStorageSystem localStorageSystem;
    public UpdateSystem updateSystem;
    public LayerSystem layerSystem;
    public TouchSystem touchSystem;
    public TipsSystem tipsSystem;
    public TransitionSystem transitionSystem;
    public AudioSystem audioSystem;
    public PlatformSystem platformSystem;
    public Android_Call Android_Call;
}
