using System;
using System.Collections.Generic;

/// <summary>
/// The rank lists of each rank type and career, the day they were made and when they pay, and the
/// player's kills and wins of the day.
/// </summary>
public class RankData
{
    public RankType RankType;
    public DateTime RankTime;
    public DateTime RewardTime;
    public DateTime LastUpdateTime;
    public Dictionary<RankType, Dictionary<CareerType, List<RankInfo>>> rankByType = new Dictionary<RankType, Dictionary<CareerType, List<RankInfo>>>();
    public Dictionary<CareerType, int> TodayKill = new Dictionary<CareerType, int>();
    public Dictionary<CareerType, int> TodayWin = new Dictionary<CareerType, int>();
}
