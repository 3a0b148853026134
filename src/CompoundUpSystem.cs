using RSG;

/// <summary>
/// Opens the weapon box of a slot: the weapon it held takes its place on the board.
/// </summary>
public class CompoundUpSystem : BaseSystem
{
    private SlotInfo slotInfo;

    public CompoundUpSystem(SlotInfo slotInfo)
    {
        this.slotInfo = slotInfo;
    }

    public override IPromise DoStart()
    {
        new MergeUpCmd(app).Send(slotInfo, false);
        stage.RemoveBean(this);
        return base.DoStart();
    }
}
