/*
 * Keeps a damage leaderboard of every non-boss player. InitData builds it once, and ChangeRank
 * then keeps it sorted by moving one entry up past any entries with less boss damage, after which
 * it raises RANK_CHANGE. Each entry's Rank stays equal to its array index plus one.
 */
using System.Collections.Generic;

public class DamageStatisticComponent : IData, IComp
{
    public const string RANK_CHANGE = "rank-change";
    public DamageStatisticSelementComponent[] damageStatistic;
    public DamageStatisticComponent()
    {
    }

    public void InitData(List<BattleEntity> players, BattleEntity boss)
    {
        // There is one slot fewer than players, so boss must appear in the list exactly once.
        damageStatistic = new DamageStatisticSelementComponent[players.Count - 1];
        var cur = 0;
        for (int i = 0; i < players.Count; i++)
        {
            if (players[i] != boss)
            {
                damageStatistic[cur] = players[i].GetComponent<DamageStatisticSelementComponent>();
                damageStatistic[cur].Rank = cur + 1;
                damageStatistic[cur].nick = players[i].nick;
                cur++;
            }
        }

    }

    public void ChangeRank(DamageStatisticSelementComponent selementComponent)
    {
        // Bubbles the entry upward. For example, Rank 3 with 50 damage under Rank 2 (40) and Rank
        // 1 (60) swaps to Rank 2 and then stops; equal damage never moves, and RANK_CHANGE fires
        // even when nothing moved.
        for (int i = selementComponent.Rank - 2; i >= 0; i--)
        {
            if (damageStatistic[selementComponent.Rank - 1].BossDamage > damageStatistic[i].BossDamage)
            {
                var targetIndex = selementComponent.Rank - 1;
                var tmp = damageStatistic[targetIndex];
                damageStatistic[targetIndex] = damageStatistic[i];
                damageStatistic[i] = tmp;
                damageStatistic[targetIndex].Rank = targetIndex + 1;
                damageStatistic[i].Rank = i + 1;
                continue;
            }
            break;
        }
        changeProperty(RANK_CHANGE);
    }
}
