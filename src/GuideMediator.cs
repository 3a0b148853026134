/*
 * Keeps the guide hint in step with GuideData. DoInit subscribes Refresh to the three guide events
 * and draws once, and DoStop removes the same handlers before destroying the view. A changed index
 * reaches Refresh only when GuideData commits.
 */
using RSG;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The guide's hint: the text of the step that waits to be done, hidden when it is done.
/// </summary>
public class GuideMediator : BaseMediator
{
    [SerializeField]
    private GameObject hint;
    [SerializeField]
    private Text hintTxt;

    public override IPromise DoInit()
    {
        var guide = app.appData.guideData;
        guide.regist("show-guide", Refresh);
        guide.regist("close-guide", Refresh);
        guide.regist("close-all", Refresh);
        Refresh(null);
        return base.DoInit();
    }

    public override IPromise DoStop()
    {
        var guide = app.appData.guideData;
        guide.unregist("show-guide", Refresh);
        guide.unregist("close-guide", Refresh);
        guide.unregist("close-all", Refresh);
        Destroy(gameObject);
        return base.DoStop();
    }

    private void Refresh(object[] args)
    {
        var guide = app.appData.guideData;
        // For example, guideIndex 3 with closeIndex 2 shows the text of "guide_3", and closeIndex
        // 3 hides it.
        bool waiting = guide.isInStep(guide.guideIndex);
        hint.SetActive(waiting);
        if (waiting)
        {
            hintTxt.text = AppData.GetLangStr("guide_" + guide.guideIndex);
        }
    }
}
