/// <summary>
/// Rewarded video scenes of the lobby's pop-ups.
/// </summary>
public static class AdVideoScene
{
    public const int ROULETTE_FREE_CHANCE_FROM_UNLOCK_OR_VIDEO = 5;
}
