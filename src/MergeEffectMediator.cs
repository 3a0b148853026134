using RSG;

/// <summary>
/// The flash of a merge. It carries the merge out: the dragged weapon leaves its slot and the one
/// it was dropped on becomes the weapon of the next level.
/// </summary>
public class MergeEffectMediator : BaseMediator
{
    private const float EFFECT_TIME = 0.5f;

    public void SetData(SlotMediator from, SlotMediator to)
    {
        int nextId = to.slotInfo.propItemInfo.PropId + 1;
        from.slotInfo.propItemInfo = null;
        from.slotInfo.commit();
        var merged = new SlotInfo();
        merged.index = to.slotInfo.index;
        merged.propItemInfo = new PropItemInfo(ItemType.Equip, nextId, 1);
        merged.propItemInfo.config = app.configData.itemConfig[nextId];
        new MergeUpCmd(app).Send(merged, true);
        Invoke("Finish", EFFECT_TIME);
    }

    private void Finish()
    {
        system.RemoveBean(this);
    }

    public override IPromise DoStop()
    {
        Destroy(gameObject);
        return base.DoStop();
    }
}
