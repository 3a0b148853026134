using Newtonsoft.Json;
using System.Collections.Generic;

/// <summary>
/// An entry of the rank list: a rival drawn from a RankAIConfig, or the player, who has none.
/// LastRewardId is the reward of the last closed list, claimed once; RewardState 1 is claimed.
/// </summary>
public class RankInfo : IData
{
    public const string RANK_CHANGE = "rank-change";

    public int AIConfigID;
    public string Name;
    public int Dan;
    public int InitParam;
    public int KillCount;
    public int WinCount;
    public int PreviewReward;
    public int LastRewardId;
    public int RewardState;

    private int _Rank;
    public int Rank
    {
        get { return _Rank; }
        set
        {
            if (_Rank != value)
            {
                _Rank = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    [JsonIgnore]
    public RankAIConfig config;
}
