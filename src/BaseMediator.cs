using RSG;
using UnityEngine;

/// <summary>
/// The component that drives a view for its system.
/// </summary>
public class BaseMediator : MonoBehaviour
{
    public GameApp app { get; set; }
    public BaseStage stage;
    public BaseSystem system;

    public IData stageData
    {
        get { return stage.stageData; }
    }

    public IData systemData
    {
        get { return system.systemData; }
    }

    public virtual IPromise DoInit()
    {
        AppData.languageData.regist(LanguageData.LANGUAGE_CHANGE, OnLanguageChange);
        return Promise.Resolved();
    }

    public virtual IPromise DoStart()
    {
        return Promise.Resolved();
    }

    public virtual IPromise DoStop()
    {
        AppData.languageData.unregist(LanguageData.LANGUAGE_CHANGE, OnLanguageChange);
        return Promise.Resolved();
    }

    /// <summary>
    /// Shows the texts of the view in the new language.
    /// </summary>
    public virtual void OnLanguageChange(params object[] obj)
    {
        foreach (var text in GetComponentsInChildren<LanguageText>(true))
        {
            text.OnChangeLanguage();
        }
    }
}
