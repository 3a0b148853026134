using System.Numerics;

/// <summary>
/// Count of the item ItemId, at a level and quality for equipment.
/// </summary>
public class RewardInfo
{
    public int ItemId;
    public BigInteger Count;
    public int Level;
    public int Quality;
}
