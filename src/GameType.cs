/// <summary>
/// The other games that the platform offers to download.
/// </summary>
public enum GameType
{
    Shouyou = 1,
}
