using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Time, random and weighted-pick helpers.
/// </summary>
public static class Utils
{
    private static readonly Random random = new Random();

    /// <summary>
    /// Milliseconds since 1970-01-01 UTC.
    /// </summary>
    public static long GetTimeStamp()
    {
        return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    public static bool SameDay(DateTime a, DateTime b)
    {
        return a.Date == b.Date;
    }

    /// <summary>
    /// How many days have turned between last and now, when a day turns at hour:minute:second.
    /// </summary>
    public static int HasDay(DateTime now, DateTime last, int hour, int minute, int second)
    {
        var turn = new TimeSpan(hour, minute, second);
        return ((now - turn).Date - (last - turn).Date).Days;
    }

    /// <summary>
    /// Seconds as "mm:ss", or "hh:mm:ss" with hours.
    /// </summary>
    public static string clockFormat(int seconds, bool showHour = false)
    {
        var time = TimeSpan.FromSeconds(seconds);
        string sign = seconds < 0 ? "-" : "";
        time = time.Duration();
        if (showHour)
        {
            return string.Format("{0}{1:00}:{2:00}:{3:00}", sign, (int)time.TotalHours, time.Minutes, time.Seconds);
        }
        return string.Format("{0}{1:00}:{2:00}", sign, (int)time.TotalMinutes, time.Seconds);
    }

    /// <summary>
    /// From min up to, but not including, max.
    /// </summary>
    public static int CountRoundRandom(int min, int max)
    {
        return max <= min ? min : random.Next(min, max);
    }

    public static float CountRoundRandom(float min, float max)
    {
        return min + (float)random.NextDouble() * (max - min);
    }

    public static T GetRandomInList<T>(List<T> list)
    {
        return list[random.Next(list.Count)];
    }

    public static T GetItemByWeight<T>(List<T> list) where T : IWeight
    {
        return CalcWeightSection(list.ToDictionary(item => item, item => item.Weight));
    }

    /// <summary>
    /// Draws a key with a chance of its weight over the sum of the weights.
    /// </summary>
    public static T CalcWeightSection<T>(Dictionary<T, int> weights)
    {
        int roll = random.Next(weights.Values.Sum());
        foreach (var pair in weights)
        {
            if (roll < pair.Value)
            {
                return pair.Key;
            }
            roll -= pair.Value;
        }
        return weights.Keys.Last();
    }

    /// <summary>
    /// Draws one of the weights, each with a chance of itself over their sum.
    /// </summary>
    public static int GetValueByWeight(List<int> weights)
    {
        return weights[CalcWeightSection(Enumerable.Range(0, weights.Count).ToDictionary(i => i, i => weights[i]))];
    }
}
