/// <summary>
/// The motion a hero model plays.
/// </summary>
public enum MotionState
{
    None,
    PreCast,
    Cast,
    Win,
    Fail,
}
