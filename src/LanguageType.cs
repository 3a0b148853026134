/// <summary>
/// The languages of the LanguageConfig columns.
/// </summary>
public enum LanguageType
{
    zh_cn,
    zh_tw,
    en,
}
