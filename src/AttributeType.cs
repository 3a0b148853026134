/// <summary>
/// How an attribute's value shows: 1 as a plain number, PercentHP as a percentage; None for a
/// blank row.
/// </summary>
public enum AttributeType
{
    None = -1,
    PercentHP = 2,
}
