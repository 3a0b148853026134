using System;
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The GM panel: the number and the career of the AI fighters of the next battles.
/// </summary>
public class GMMediator : BaseMediator
{
    [SerializeField]
    private InputField aiCount;
    [SerializeField]
    private Button btnCareer;
    [SerializeField]
    private Text careerTxt;

    public override IPromise DoInit()
    {
        // An empty or unreadable count is no override.
        aiCount.onEndEdit.AddListener(text => GMConfig.AI_COUNT = int.TryParse(text, out int count) ? count : -1);
        // Each tap moves on to the next career; Normal is any.
        app.touchSystem.Regist(btnCareer, () =>
        {
            GMConfig.AI_Career = (CareerType)(((int)GMConfig.AI_Career + 1) % Enum.GetValues(typeof(CareerType)).Length);
            careerTxt.text = GMConfig.AI_Career.ToString();
        });
        aiCount.text = GMConfig.AI_COUNT == -1 ? "" : GMConfig.AI_COUNT.ToString();
        careerTxt.text = GMConfig.AI_Career.ToString();
        return base.DoInit();
    }
}
