/// <summary>
/// What an effect does: Attribute adds to the attribute numbered Attribute, Damage hurts and Cure
/// heals; Effect_Only_View effects only describe.
/// </summary>
public enum EffectType
{
    Effect_Only_View,
    Attribute,
    Damage,
    Cure,
}
