using System.Collections.Generic;

/// <summary>
/// What a hit does: the projectile it fires, if any, and the buffs it gives.
/// </summary>
public class EffectConfig
{
    public int ID;
    public int ProjectoleId;
    public List<int> Buff = new List<int>();
}
