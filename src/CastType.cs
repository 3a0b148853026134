/// <summary>
/// PASSIVE skills are attributes, applied once and never cast.
/// </summary>
public enum CastType
{
    ACTIVE,
    PASSIVE,
}
