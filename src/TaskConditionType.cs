/// <summary>
/// What a daily task counts.
/// </summary>
public enum TaskConditionType
{
    Daily_Battle_Win,
    Daily_Equip,
}
