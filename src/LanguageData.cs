/*
 * Holds the active language and the table of localized strings from config, and returns an id's
 * text in the current language. Setting LanguageType raises the LANGUAGE_CHANGE notification only
 * when the value actually changes.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class LanguageData:IData
{
    private LanguageType languageType = Config.LanguageType;
    [NonSerialized]
    public Dictionary<string, LanguageConfig> languageConfigs;

    private const string noLanguageType = "languageType {0} is not exist";
    private const string noID = "language id {0} is not exist";

    public const string noValue = "未赋值";

    public LanguageData(Dictionary<string, LanguageConfig> languageConfigs)
    {
        this.languageConfigs = languageConfigs;
    }

    public LanguageType LanguageType
    {
        get { return languageType; }
        set
        {
            if (value != languageType)
            {
                languageType = value;
                changeProperty(LANGUAGE_CHANGE);
            }
        }
    }

    public static string LANGUAGE_CHANGE = "LanguageChange";

    /// <summary>
    /// Picks the zh_cn, zh_tw or en column for the id. An unknown id is logged and returns the
    /// noValue placeholder; a language with no case here throws.
    /// </summary>
    public string GetString(string Id)
    {
        if (languageConfigs.ContainsKey(Id))
        {
            switch (languageType)
            {
                case LanguageType.zh_cn:
                    return languageConfigs[Id].zh_cn;
                case LanguageType.zh_tw:
                    return languageConfigs[Id].zh_tw;
                case LanguageType.en:
                    return languageConfigs[Id].en;
                default:
                    throw new Exception(string.Format(noLanguageType,languageType.ToString()));
            }
        }
        else
        {
            AppLog.Log(string.Format(noID,Id));
            return noValue;
        }
    }
}
