/// <summary>
/// The kinds of battle.
/// </summary>
public enum BattleType
{
    Normal,
    Boss,
    Single,
    PvP,
}
