/*
 * Builds random names by joining one random head, middle and tail syllable. GetRandomName makes
 * one name, and getRandomNames keeps drawing until it holds the asked number of distinct names.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Random player names for the AI and the rank list.
/// </summary>
public static class RandomString
{
    /// <summary>
    /// The three tables give at most 12 × 8 × 9 = 864 combinations; the empty tail lets a name end
    /// on its middle syllable, as in "Kari".
    /// </summary>
    private static readonly string[] heads = { "Ka", "Lo", "Mi", "Ra", "Ze", "Tu", "Vi", "No", "Sa", "Ji", "Fe", "Qu" };
    private static readonly string[] middles = { "ri", "na", "do", "la", "mo", "ke", "si", "va" };
    private static readonly string[] tails = { "n", "x", "th", "ra", "o", "us", "el", "ko", "" };
    /// <summary>
    /// One shared generator, so calls made close together still draw different values.
    /// </summary>
    private static readonly Random random = new Random();

    public static string GetRandomName()
    {
        return heads[random.Next(heads.Length)] + middles[random.Next(middles.Length)] + tails[random.Next(tails.Length)];
    }

    /// <summary>
    /// count different names.
    /// </summary>
    public static string[] getRandomNames(int count)
    {
        // The set drops repeated draws, so the loop keeps going until count distinct names are
        // held; a count of zero or less returns an empty array.
        var names = new HashSet<string>();
        while (names.Count < count)
        {
            names.Add(GetRandomName());
        }
        // The names come out in the set's enumeration order, not the order they were drawn.
        return new List<string>(names).ToArray();
    }
}
