/*
 * Holds one player's nick, leaderboard rank and boss damage. The Rank and BossDamage setters raise
 * their change event only when the value actually differs, and a static helper orders entities by
 * that damage.
 */
using System;
using System.Collections.Generic;

public class DamageStatisticSelementComponent : IData, IComp
{
    public const string BOSS_DAMAGE_CHANG = "boss-damage-chang";
    public const string RANK_CHANGE = "rank-change";
    public string nick;
    public int Rank
    {
        get
        {
            return this.rank;
        }
        set
        {
            if (this.rank != value)
            {
                this.rank = value;
                changeProperty(RANK_CHANGE);
            }
        }
    }

    public float BossDamage
    {
        get
        {
            return this.bossDamage;
        }
        set
        {
            // Exact float comparison, so any nonzero difference notifies.
            if (this.bossDamage != value)
            {
                this.bossDamage = value;
                changeProperty(BOSS_DAMAGE_CHANG);
            }
        }
    }


    private int rank;

    private float bossDamage;
    public DamageStatisticSelementComponent()
    {
    }

    /// <summary>
    /// Sorts a copy, leaving the source list untouched, in ascending damage so the lowest damage
    /// comes first; every entity must carry this component.
    /// </summary>
    public static List<BattleEntity> SortByBossDamage(List<BattleEntity> soureceList)
    {
        var result = new List<BattleEntity>();
        result.AddRange(soureceList);
        result.Sort((BattleEntity a, BattleEntity b) => {
            return a.GetComponent<DamageStatisticSelementComponent>().bossDamage.CompareTo(b.GetComponent<
                DamageStatisticSelementComponent>().bossDamage);
        });
        return result;
    }


}
