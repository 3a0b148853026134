using RSG;

/// <summary>
/// Puts the item of the slot args[0] into the merge board's slot of the same index. A weapon of a
/// level never reached before raises the merge level, joins the bag and is shown as a new weapon.
/// </summary>
public class MergeUpCmd : MsgCmd
{
    public MergeUpCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        var source = (SlotInfo)args[0];
        var mergeData = app.appData.mergeData;
        SlotInfo slot = mergeData.slots[source.index];
        slot.propItemInfo = source.propItemInfo;
        slot.time = 0;
        slot.commit();
        var item = slot.propItemInfo;
        if (item.config.EquipType == EquipType.Weapon && item.PropId >= MergeData.FIRST_WEAPON + mergeData.MergeLevel)
        {
            mergeData.MergeLevel = item.PropId - MergeData.FIRST_WEAPON + 1;
            mergeData.commit();
            if (app.appData.itemData.GetWeaponById(item.PropId) == null)
            {
                var weapon = ItemUtils.CreateItem(app, item.PropId, 1);
                SkillUtils.InitItemSkills(app, weapon);
                app.appData.itemData.AddItem(weapon);
                app.appData.itemData.commit();
                new SaveItemInfoCmd(app).Send();
            }
            mergeData.isInNewWeaponShow = true;
            app.Stage.AddSystem(new NewWeaponRewardSystem(slot));
        }
        new SaveMergeCmd(app).Send();
        return Promise<object>.Resolved(null);
    }
}
