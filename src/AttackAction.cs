using System.Linq;
using BehaviorTree;
using UnityEngine;

/// <summary>
/// Goes for the closest target, a hostile fighter or a crate, and hits it with the best skill
/// that is ready, open and reaches it: a career skill before the normal attack. With no target it
/// wanders, turning at the edge of the ground.
/// </summary>
public class AttackAction : BTAction
{
    private bool fighters;

    public AttackAction(bool fighters)
    {
        this.fighters = fighters;
    }

    protected override void OnUpdate(BTWorkingData wData, float delta)
    {
        var data = (AIEntityWorkingData)wData;
        var self = data.player;
        var move = self.GetComponent<MoveComponent>();
        var target = FindTarget(data);
        if (target == null)
        {
            float half = data.battleData.mapInfo.size / 2;
            if (move.direction == Vector3.zero || System.Math.Abs(move.pos.x) >= half || System.Math.Abs(move.pos.z) >= half)
            {
                move.direction = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            }
            return;
        }
        var targetMove = target.GetComponent<MoveComponent>();
        var skills = self.GetComponent<SkillComponent>().skills;
        if (self.GetCurrentOrder() == null)
        {
            foreach (int index in new[] { 4, 3, 2, 0 }.Where(i => i < skills.Count && IsOpen(data, i)))
            {
                var skill = skills[index];
                if (skill.IsUnLock && skill.CD <= 0 && move.IsInRange(targetMove, skill.GetSkillConfig().IndicateRange))
                {
                    move.direction = Vector3.zero;
                    SkillUtils.SetSkillTarget(skill, move, data.battleData, self);
                    if (SkillUtils.UseSkill(skill, self) && self == data.battleData.playerInfo)
                    {
                        int count;
                        data.battleData.skillUserCount.TryGetValue(skill.id, out count);
                        data.battleData.skillUserCount[skill.id] = count + 1;
                    }
                    return;
                }
            }
        }
        bool inReach = move.IsInRange(targetMove, skills[0].GetSkillConfig().IndicateRange);
        move.direction = inReach ? Vector3.zero : targetMove.pos - move.pos;
    }

    private BaseEntity FindTarget(AIEntityWorkingData data)
    {
        var self = data.player;
        var move = self.GetComponent<MoveComponent>();
        if (fighters)
        {
            return data.battleData.entityComponent.GetClosestEntity(self, t => t is BattleEntity && CampComponent.IsHostile(self, t));
        }
        return data.battleData.entityComponent.GetClosestEntity(self, t => t is BoxEntity
            && (data.MateFindBoxRange <= 0 || move.IsInRange(t.GetComponent<MoveComponent>(), data.MateFindBoxRange)));
    }

    /// <summary>
    /// A slot with an opening time opens that many seconds into the fight.
    /// </summary>
    private static bool IsOpen(AIEntityWorkingData data, int index)
    {
        float openTime;
        return !data.skillOpenTimes.TryGetValue(index, out openTime)
            || data.battleData.fightTime >= openTime;
    }
}
