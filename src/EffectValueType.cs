/// <summary>
/// How an effect's value counts: as a number, or as a fraction of the source's attack (damage) or
/// of the target's maximum hp (cure).
/// </summary>
public enum EffectValueType
{
    BASE_VALUE,
    BASE_PERCENT,
    EFFECT_PERCENT,
}
