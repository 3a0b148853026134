/*
 * Steers the fighter straight away from the closest living-or-not hostile BattleEntity by setting
 * its move direction; the fighter keeps moving wherever the MoveComponent takes it.
 */
using BehaviorTree;

/// <summary>
/// Runs away from the closest hostile fighter.
/// </summary>
public class EscapeAction : BTAction
{
    protected override void OnUpdate(BTWorkingData wData, float delta)
    {
        var data = (AIEntityWorkingData)wData;
        var move = data.player.GetComponent<MoveComponent>();
        var enemy = data.battleData.entityComponent.GetClosestEntity(data.player, t => t is BattleEntity && CampComponent.IsHostile(data.player, t));
        if (enemy != null)
        {
            // The vector points from the enemy to the fighter, so its length grows with distance.
            move.direction = move.pos - enemy.GetComponent<MoveComponent>().pos;
        }
    }
}
