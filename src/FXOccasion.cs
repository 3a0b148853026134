/// <summary>
/// When a skill's effect is shown: at the cast or at each hit.
/// </summary>
public enum FXOccasion
{
    Cast,
    Hit,
}
