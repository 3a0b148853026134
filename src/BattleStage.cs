using System.Linq;
using RSG;

/// <summary>
/// Runs a battle: the prepare screen, the battle's screens and the revive offer. While the fight
/// lasts every frame moves its fighters, what their casts left, and the power-ups, which come back
/// at their spawn points and are picked up by whoever reaches them. The player's hero fights on
/// its own, with the AI of a computer fighter. Once settled, the battle is over and its result
/// shows; after a boss battle the lobby comes back.
/// </summary>
public class BattleStage : BaseStage, UpdateAble
{
    private const float PICK_RANGE = 1;
    private const float BOSS_RESULT_TIME = 3;

    private BattleData battleData;

    public override IPromise DoInit()
    {
        battleData = (BattleData)stageData;
        var player = battleData.playerInfo;
        if (player.behaviorTree == null)
        {
            player.workingData = new AIEntityWorkingData();
            player.workingData.player = player;
            player.workingData.battleData = battleData;
            player.behaviorTree = AIEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
            player.behaviorTree.Transition(player.workingData);
        }
        foreach (var spawn in battleData.entityComponent.props)
        {
            spawn.pos = RandomPlace();
        }
        foreach (var entity in battleData.entityComponent.players.Cast<BaseEntity>().Concat(battleData.entityComponent.boxes))
        {
            entity.GetComponent<MoveComponent>().pos = RandomPlace();
        }
        battleData.regist(BattleData.STATE_CHANGE, OnStateChange);
        AddSystem(new BattlePrepareSystem());
        AddSystem(new FightUISystem());
        AddSystem(new ReviveSystem());
        return base.DoInit();
    }

    public override IPromise DoStart()
    {
        app.transitionSystem.Hide();
        app.updateSystem.regist(this);
        return base.DoStart();
    }

    public override IPromise DoStop()
    {
        app.updateSystem.unregist(this);
        battleData.unregist(BattleData.STATE_CHANGE, OnStateChange);
        return base.DoStop();
    }

    /// <summary>
    /// A place on the battle ground, as the battle scene's spawn points would give.
    /// </summary>
    private UnityEngine.Vector3 RandomPlace()
    {
        float half = battleData.mapInfo.size / 2;
        return new UnityEngine.Vector3(UnityEngine.Random.Range(-half, half), 0, UnityEngine.Random.Range(-half, half));
    }

    /// <summary>
    /// A boss battle's result screen shows nothing, so after a moment the lobby comes back.
    /// </summary>
    private void OnStateChange(object[] args)
    {
        if (battleData.state == GameState.Settlement)
        {
            battleData.state = GameState.Over;
            battleData.changeProperty(BattleData.GAME_OVER);
            battleData.commit();
            if (battleData.battleType == BattleType.Boss)
            {
                app.updateSystem.regist(new DelayAction(BOSS_RESULT_TIME, () =>
                {
                    var data = new LobbyStageData();
                    data.isBattleFailed = !battleData.IsWin();
                    app.RunWithStage(new LobbyStage(), data);
                }));
            }
        }
    }

    public void frameUpdate(float delta)
    {
        if (battleData.state != GameState.Fight)
        {
            return;
        }
        battleData.fightTime += delta;
        foreach (var entity in battleData.entityComponent.players.ToList())
        {
            entity.frameUpdate(delta);
        }
        battleData.bulletComponent.frameUpdate(delta);
        battleData.warnComponent.frameUpdate(delta);
        foreach (var spawn in battleData.entityComponent.props)
        {
            UpdateProp(spawn, delta);
        }
    }

    private void UpdateProp(PropSpawn spawn, float delta)
    {
        if (spawn.pickItem == null)
        {
            spawn.Timer += delta;
            if (spawn.Timer >= spawn.config.SpawnTime)
            {
                spawn.pickItem = new PickItemEntity();
                spawn.pickItem.itemInfo = spawn.propInfo;
                spawn.pickItem.GetComponent<MoveComponent>().pos = spawn.pos;
                battleData.entityComponent.pickItems.Add(spawn.pickItem);
                spawn.commit();
            }
            return;
        }
        var picker = battleData.entityComponent.players.FirstOrDefault(p => !p.IsDead
            && p.GetComponent<MoveComponent>().IsInRange(spawn.pos, PICK_RANGE + p.GetComponent<MoveComponent>().r));
        if (picker != null)
        {
            spawn.propInfo.GetComponent<SkillComponent>().skills.ForEach(skill => SkillExecutor.ExecuteSkill(picker, picker, skill));
            spawn.pickItem.BePick(picker);
            spawn.pickItem.commit();
            battleData.entityComponent.pickItems.Remove(spawn.pickItem);
            spawn.pickItem = null;
            spawn.Timer = 0;
            spawn.commit();
        }
    }

    public void secondUpdate()
    {
    }
}
