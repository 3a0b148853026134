using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// A battle: its fighters and ground, the shared components they fight through, its state, and
/// how it ends. The player ranks after every fighter still alive when it falls; the last one
/// standing ranks first, and in a boss battle the player wins when the boss falls.
/// </summary>
public class BattleData : IData
{
    public const string STATE_CHANGE = "state-change";
    public const string SHOW_START = "show-start";
    public const string SHOW_REVIVE = "show-revive";
    public const string SHOW_BOSS_REVIVE = "show-boss-revive";
    public const string KILL = "kill";
    public const string GAME_OVER = "game-over";

    public BattleLoadingData battleLoadingData;
    public BattleType battleType;
    public MapInfo mapInfo;
    public BattleEntity playerInfo;
    public BattleEntity bossInfo;

    public DamageComponent damageComponent;
    public BulletComponent bulletComponent = new BulletComponent();
    public BattleEntityComponent entityComponent = new BattleEntityComponent();
    public CampComponent campComponent = new CampComponent();
    public WarnComponent warnComponent = new WarnComponent();
    // The fighters ranked by their damage to the boss, in a boss battle.
    public DamageStatisticComponent damageStatisticComponent = new DamageStatisticComponent();

    public DateTime startTime;
    // Seconds of fight, counted from the end of the start intro.
    public float fightTime;
    public int isFirstBattle;
    public int ReviveTimes;
    public bool trialAllSkill;
    public int advanceConsume;
    public bool ShowSettlement;
    public int Ranking;
    public Dictionary<string, int> skillUserCount = new Dictionary<string, int>();
    public Dictionary<string, int> skillHitCount = new Dictionary<string, int>();
    public Dictionary<string, int> skillSelectCount = new Dictionary<string, int>();

    private GameState _state = GameState.Prepare;
    public GameState state
    {
        get { return _state; }
        set
        {
            if (_state != value)
            {
                _state = value;
                changeProperty(STATE_CHANGE);
            }
        }
    }

    public void ShowStart()
    {
        changeProperty(SHOW_START);
        commit();
    }

    public bool IsWin()
    {
        return battleType == BattleType.Boss ? bossInfo.IsDead : Ranking == 1;
    }

    private List<BattleEntity> LivingRivals()
    {
        return entityComponent.players.Where(p => !p.IsDead && CampComponent.IsHostile(playerInfo, p)).ToList();
    }

    /// <summary>
    /// Counts the kill and tells it; a fallen player is offered a revive, and a battle with no
    /// rival left is settled.
    /// </summary>
    public void OnDie(BaseEntity killer, BaseEntity dead)
    {
        var killerEntity = killer as BattleEntity;
        if (killerEntity != null && dead is BattleEntity)
        {
            var current = killerEntity.GetComponent<CurrentAttributeComponent>();
            current.killCount++;
            current.commit();
            changeProperty(KILL, killerEntity.nick, dead.nick);
        }
        if (dead == playerInfo)
        {
            playerInfo.GetComponent<CurrentAttributeComponent>().DeadCount++;
            Ranking = LivingRivals().Count + 1;
            ReviveTimes++;
            changeProperty(battleType == BattleType.Boss ? SHOW_BOSS_REVIVE : SHOW_REVIVE, killerEntity == null ? null : killerEntity.nick);
        }
        else if (battleType == BattleType.Boss ? dead == bossInfo : dead is BattleEntity && LivingRivals().Count == 0)
        {
            Ranking = 1;
            ShowSettlement = true;
            state = GameState.Settlement;
        }
        commit();
    }
}
