using System.Collections.Generic;

/// <summary>
/// The reward of a rank of a career's list of a rank type.
/// </summary>
public class RankRewardConfig
{
    public int ID;
    public RankType Type;
    public CareerType Career;
    public int Rank;
    public List<int> Rewards = new List<int>();
    public List<int> Nums = new List<int>();
}
