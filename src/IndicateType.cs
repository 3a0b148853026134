/// <summary>
/// How a skill's target is chosen.
/// </summary>
public enum IndicateType
{
    Self,
    Front,
    Direction,
    Point,
    Auto_Near_Point,
    Enemy,
    RandomEnemy,
}
