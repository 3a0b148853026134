/*
 * Moves the player's battle drops into the item bag and saves the bag. It then starts the result
 * action on the fight UI's data and removes itself, so its work is done once, when started.
 */
using RSG;

/// <summary>
/// What the player plundered in the battle goes into the bag before the result plays on.
/// </summary>
public class BattleResultPlunderSystem : BaseSystem
{
    public override IPromise DoStart()
    {
        var battleData = (BattleData)stageData;
        foreach (var item in battleData.playerInfo.drops)
        {
            ItemInfo held = app.appData.itemData.GetItemByConfigId(item.ID);
            // A held item stacks by count unless it is equipment; equipment and items not yet held
            // are added as entries of their own.
            if (held != null && item.config.Type != ItemType.Equip)
            {
                held.count += item.count;
                held.commit();
            }
            else
            {
                app.appData.itemData.AddItem(item);
            }
        }
        // Emptied so the same drops can't be added again.
        battleData.playerInfo.drops.Clear();
        app.appData.itemData.commit();
        new SaveItemInfoCmd(app).Send();
        var fightUIData = (FightUIData)stage.GetBean<FightUISystem>().systemData;
        fightUIData.StartResultAction();
        fightUIData.commit();
        stage.RemoveBean(this);
        return base.DoStart();
    }
}
