/// <summary>
/// The new player's guide: guideIndex is the step it has reached, closeIndex the last step done.
/// A step shows while it is reached and not done; the guide runs until its last step is done.
/// </summary>
public class GuideData : IData
{
    public const int LAST_STEP = 11;

    private int _guideIndex;
    public int guideIndex
    {
        get { return _guideIndex; }
        set
        {
            if (_guideIndex != value)
            {
                _guideIndex = value;
                changeProperty("show-guide", value);
            }
        }
    }

    private int _closeIndex;
    public int closeIndex
    {
        get { return _closeIndex; }
        set
        {
            if (_closeIndex != value)
            {
                _closeIndex = value;
                changeProperty("close-guide", value);
            }
        }
    }

    public bool isGuide
    {
        get { return closeIndex < LAST_STEP; }
    }

    /// <summary>
    /// A step is reached and waits to be done.
    /// </summary>
    public bool haveGuide()
    {
        return guideIndex > closeIndex;
    }

    public bool isInStep(int step)
    {
        return guideIndex == step && closeIndex < step;
    }

    public void jumpToStep(int step)
    {
        guideIndex = step;
    }

    public void closeAll()
    {
        changeProperty("close-all");
    }
}
