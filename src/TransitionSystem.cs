/*
 * Owns a loading screen. The constructor links itself to the TransitionMediator and hides it; Show
 * sets the duration the mediator fills against, and Hide deactivates the screen.
 */
using UnityEngine;

public class TransitionSystem
{
    private TransitionMediator mediator;
    public float TotalTime;
    public float time = 0;
    public TransitionSystem(GameObject node)
    {
        mediator = node.GetComponent<TransitionMediator>();
        mediator.system = this;
        mediator.gameObject.SetActive(false);
    }

    /// <summary>
    /// Each Show starts the progress from zero.
    /// </summary>
    public void Show(float time, string tips = null,bool IsShowAge = false)
    {
        TotalTime = time;
        this.time = 0;
        mediator.gameObject.SetActive(true);
        mediator.system = this;

        //如果显示tips
        if (tips!=null)
        {
            // A tips string replaces the logo with the tips node; passing null shows the logo
            // instead.
            mediator.Logo.SetActive(false);
            mediator.TipsNode.SetActive(true);
            mediator.Tips.text = tips;
        }
        else
        {
            mediator.Logo.SetActive(true);
            mediator.TipsNode.SetActive(false);
        }


        //如果显示适龄游戏
        mediator.age.SetActive(IsShowAge);
    }

    public void Hide()
    {
        mediator.gameObject.SetActive(false);
    }
}
