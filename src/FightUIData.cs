/// <summary>
/// What the battle's result screen plays, one step after another: the rank-up panel, the dan and
/// star changes, the result box's exp, and the start of the result animations.
/// </summary>
public class FightUIData : IData
{
    public const string SHOW_UP_DAN_PANEL = "show-up-dan-panel";
    public const string DAN_CHANGE = "dan-change";
    public const string STAR_CHANGE = "star-change";
    public const string BOX_EXP_CHANGE = "box-exp-change";
    public const string START_RESULT_ACTION = "start-result-action";

    public void ShowUpDanPanle()
    {
        changeProperty(SHOW_UP_DAN_PANEL);
    }

    public void addDan()
    {
        changeProperty(DAN_CHANGE, 1);
    }

    public void removeDan()
    {
        changeProperty(DAN_CHANGE, -1);
    }

    public void addStar()
    {
        changeProperty(STAR_CHANGE, 1);
    }

    public void removeStar()
    {
        changeProperty(STAR_CHANGE, -1);
    }

    public void changeBoxExp()
    {
        changeProperty(BOX_EXP_CHANGE);
    }

    public void StartResultAction()
    {
        changeProperty(START_RESULT_ACTION);
    }
}
