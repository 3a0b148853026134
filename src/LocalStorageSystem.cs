/*
 * Thin wrapper over PlayerPrefs in which every setter calls Save immediately, so each write is
 * flushed at once rather than at quit.
 */
using System;

using System.Text;
using UnityEngine;

public class LocalStorageSystem
{
    public int GetInt(string key, int defaultValue=0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public float GetFloat(string key)
    {
        return PlayerPrefs.GetFloat(key,0);
    }

    public void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
        PlayerPrefs.Save();
    }

    public string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }

    private const string zero = "0";

    /// <summary>
    /// Dates are stored as a string of ticks. A missing key reads as 0 ticks, which is
    /// DateTime.MinValue, and a non-numeric string makes long.Parse throw FormatException.
    /// </summary>
    public DateTime GetDate(string key)
    {
        return new DateTime(long.Parse(PlayerPrefs.GetString(key, zero)));
    }

    public void SetDate(string key, DateTime date)
    {
        PlayerPrefs.SetString(key , date.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    public bool NotHasKey(string key)
    {
        return !HasKey(key);
    }
}
