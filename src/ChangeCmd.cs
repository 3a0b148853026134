using RSG;

/// <summary>
/// Moves what lies in the merge board's slot args[0] to slot args[1], swapping the two, and saves
/// the board.
/// </summary>
public class ChangeCmd : MsgCmd
{
    public ChangeCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var slots = app.appData.mergeData.slots;
        SlotInfo from = slots[(int)args[0]];
        SlotInfo to = slots[(int)args[1]];
        PropItemInfo moved = from.propItemInfo;
        from.propItemInfo = to.propItemInfo;
        to.propItemInfo = moved;
        from.time = 0;
        to.time = 0;
        from.commit();
        to.commit();
        new SaveMergeCmd(app).Send();
        return Promise<object>.Resolved(null);
    }
}
