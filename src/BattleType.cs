/// <summary>
/// The kinds of battle: the lobby's free-for-all of the player and its enemies, which the code
/// names Normal, Single and PvP alike, and the boss battle.
/// </summary>
public enum BattleType
{
    Normal,
    Boss,
    Single = Normal,
    PvP = Normal,
}
