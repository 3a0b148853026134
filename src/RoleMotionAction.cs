using UnityEngine;

/// <summary>
/// Moves a fighter along its direction at its move speed, slowed by its casting skill and stopped
/// while a cast holds it still, within the battle ground.
/// </summary>
public class RoleMotionAction
{
    private BattleData battleData;
    private BattleEntity entity;
    private MoveComponent moveComponent;

    public RoleMotionAction(BattleData battleData, BattleEntity entity)
    {
        this.battleData = battleData;
        this.entity = entity;
        moveComponent = entity.GetComponent<MoveComponent>();
    }

    public void frameUpdate(float delta)
    {
        if (entity.GetComponent<RoleStatusComponent>().spasticity > 0 || moveComponent.direction == Vector3.zero)
        {
            return;
        }
        float speed = entity.GetComponent<AttributeComponent>().moveSpeedValue * moveComponent.skillRate;
        Vector3 pos = moveComponent.pos + moveComponent.direction.normalized * speed * delta;
        float half = battleData.mapInfo.size / 2;
        moveComponent.pos = new Vector3(Mathf.Max(-half, Mathf.Min(half, pos.x)), 0, Mathf.Max(-half, Mathf.Min(half, pos.z)));
        moveComponent.forward = moveComponent.direction.normalized;
        moveComponent.commit();
    }
}
