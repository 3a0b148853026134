/// <summary>
/// Rewarded video scenes of the rewards.
/// </summary>
public enum AdVideoType
{
    NewbieEquipReward = 6,
}
