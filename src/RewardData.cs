using System;
using System.Collections.Generic;

/// <summary>
/// Rewards to show and collect. rewardType 1 is a plain reward, others unlock a hero; hander runs
/// when they are collected.
/// </summary>
public class RewardData : IData
{
    public List<RewardInfo> rewardList = new List<RewardInfo>();
    public int getType;
    public int boxType;
    public int rewardType;
    public Action hander;
}
