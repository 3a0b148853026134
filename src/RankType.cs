/// <summary>
/// What the rank list is ordered by.
/// </summary>
public enum RankType
{
    Kill,
}
