using System.Collections.Generic;

/// <summary>
/// What a hit does: its Type with a value of BaseValue + LvUpValue * level, the projectile it
/// fires, if any, and the buffs it gives. Des is the key of its text.
/// </summary>
public class EffectConfig
{
    public int ID;
    public EffectType Type;
    // The attribute an Attribute effect adds to, by its number.
    public int Attribute;
    public EffectValueType ValueType;
    public float BaseValue;
    public float LvUpValue;
    public string Des;
    public int ProjectoleId;
    public List<int> Buff = new List<int>();
}
