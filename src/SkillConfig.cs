using System.Collections.Generic;

/// <summary>
/// A skill, or an attribute that works as one. A cast goes through its pre-cast, its cast with
/// its hits at HitTimes, and its spasticity; the Interrupt fields are bit masks of what may cut a
/// step short. Effects are the effect ids of each hit; "null" stands for no id, FX or sound.
/// </summary>
public class SkillConfig
{
    public string ID;
    public string Name;
    public string Icon;
    public SkillType SkillType;
    public CastType CastType;
    public float CD;
    public float LvUpCDReduce;
    public IndicateType Indicate;
    public float IndicateRange;
    public string NextStepId = "null";
    public float SpeedRate;
    public float PreCastTime;
    public MotionState PreCastMotion;
    public string PreCastFX = "null";
    public string PreCastSFX = "null";
    public int PreCastInterrupt;
    public List<int> PreCastEffects = new List<int>();
    public float CastTime;
    public MotionState CastMotion;
    public string CastFX = "null";
    public FXType FXType;
    public FXOccasion FXOccasion;
    public float FXStartTime;
    public float FXTime;
    public int CastInterrupt;
    public List<float> HitTimes = new List<float>();
    public List<string> HitSFX = new List<string>();
    public List<List<int>> Effects = new List<List<int>>();
    public float SpasticityTime;
}
