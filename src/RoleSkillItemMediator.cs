/*
 * Displays one skill: assigning skillInfo loads its icon and localized name at once, and a
 * language change reloads the name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoleSkillItemMediator : BaseMediator
{
    public Image Icon;
    public Text SkillName;

    private SkillInfo _skillInfo;
    public override RSG.IPromise DoInit()
    {
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        return base.DoStart();
    }

    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    public SkillInfo skillInfo
    {
        get { return _skillInfo; }
        // The value must not be null, because its config is read straight away.
        set
        {
            _skillInfo = value;
            Icon.sprite = app.assetSystem.LoadSkillIconAsset(_skillInfo.GetSkillConfig().Icon);
            SkillName.text = AppData.GetLangStr(_skillInfo.GetSkillConfig().Name);
        }
    }
    public override void OnLanguageChange(object[] obj)
    {
        base.OnLanguageChange(obj);
        // Skipped until a skill has been assigned.
        if (_skillInfo != null)
        {
            SkillName.text = AppData.GetLangStr(_skillInfo.GetSkillConfig().Name);
        }
    }
}
