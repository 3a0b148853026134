/// <summary>
/// A text in each language.
/// </summary>
public class LanguageConfig
{
    public string ID;
    public string zh_cn;
    public string zh_tw;
    public string en;
}
