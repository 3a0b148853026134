/// <summary>
/// Rewarded video scenes, by what they unlock.
/// </summary>
public static class AdType
{
    public const int role = 3;
}
