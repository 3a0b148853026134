using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;
using Vector3 = UnityEngine.Vector3;

public class BattleTests : GameTest
{
    /// <summary>A battle from the lobby's start button, through its prepare screen, to the fight.</summary>
    private BattleData StartBattle(GameApp app, string button = "Canvas/startGame")
    {
        Host.Run(1);
        Host.Tap(button);
        Host.Run(2);
        Host.Tap("GameApp/uiLayer/BattlePrepare(Clone)/skillBtns0");
        Host.Run(4);
        var battleData = (BattleData)app.Stage.stageData;
        Assert.Equal(GameState.Fight, battleData.state);
        return battleData;
    }

    /// <summary>Takes the fighters' AI and what they were doing away, so that the test moves them.</summary>
    private static void StopAI(BattleData battleData)
    {
        battleData.entityComponent.players.ForEach(p =>
        {
            p.behaviorTree = null;
            p.CleanAction();
            p.GetComponent<MoveComponent>().direction = Vector3.zero;
        });
    }

    [Fact]
    public void AHeroTrialBattleLoadsWithTheTrialHerosSkills()
    {
        GameApp app = Boot();
        Host.Run(1);
        TrialConfig heroTrial = app.configData.trialConfigs.Values.First(t => t.ItemType == 2);
        app.Stage.AddSystem(new RoleOrWeapSkinTrialSystem(), new RoleOrWeapSkinTrialData(heroTrial, BattleType.PvP));
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/RoleOrWeapSkinTrial(Clone)/BtnUse");
        Host.Run(2);

        Assert.Empty(Host.Errors);
        Assert.Equal(heroTrial.Id, ((BattleData)app.Stage.stageData).playerInfo.roleConfig.ID);
        Assert.Contains("skillNames0 \"Archer skill 1\"", Host.Screen());
    }

    [Fact]
    public void ANormalBattleFightsToAResultWithARanking()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);

        for (int i = 0; i < 180 && battleData.state == GameState.Fight; i++)
        {
            Host.Run(1);
        }

        Assert.Equal(GameState.Over, battleData.state);
        Assert.InRange(battleData.Ranking, 1, battleData.mapInfo.totalEnemyCount + 1);
        Assert.Contains("BattleResult(Clone)", Host.Screen());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASkillsCastRunsItsHitsAtItsHitTimesThenItsSpasticity()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        BattleEntity player = battleData.playerInfo;
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != player && !p.IsDead);
        enemy.GetComponent<MoveComponent>().pos = player.GetComponent<MoveComponent>().pos + new Vector3(1, 0, 0);
        var enemyHp = enemy.GetComponent<CurrentAttributeComponent>();
        float hp = enemyHp.hp;
        SkillInfo attack = player.GetComponent<SkillComponent>().getSkillByIndex(0);

        SkillUtils.SetSkillTarget(attack, player.GetComponent<MoveComponent>(), battleData, player);
        Assert.True(SkillUtils.UseSkill(attack, player));
        Assert.IsType<NormalPreCastOrder>(player.GetCurrentOrder());
        Host.Frame(0.11f);
        Assert.IsType<NormalCastOrder>(player.GetCurrentOrder());
        Host.Frame(0.05f);
        Assert.Equal(hp, enemyHp.hp);
        Host.Frame(0.06f);
        Assert.True(enemyHp.hp < hp);
        Host.Frame(0.2f);
        Assert.IsType<NormalSpasticityOrder>(player.GetCurrentOrder());
        Host.Frame(0.25f);
        Assert.Null(player.GetCurrentOrder());
        Assert.True(attack.CD > 0);
    }

    [Fact]
    public void AnAIGoesFromPatrolToChaseWhenAnEnemyComesNearAndToEscapeWhenWeak()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != battleData.playerInfo && !p.IsDead);
        battleData.entityComponent.players.Where(p => p != enemy).ToList()
            .ForEach(p => p.GetComponent<MoveComponent>().pos = new Vector3(100, 0, 100));
        FSMComponent fsm = enemy.workingData.fsm;
        fsm.currentState = StateType.Patrol;
        BattleEntity player = battleData.playerInfo;
        var playerMove = player.GetComponent<MoveComponent>();
        var enemyMove = enemy.GetComponent<MoveComponent>();

        fsm.Update();
        Assert.Equal(StateType.Patrol, fsm.currentState);
        playerMove.pos = enemyMove.pos + new Vector3(1, 0, 0);
        var weak = enemy.GetComponent<CurrentAttributeComponent>();
        weak.hp = 1;
        fsm.Update();
        Assert.Equal(StateType.Escape, fsm.currentState);

        fsm.currentState = StateType.Patrol;
        weak.hp = enemy.GetComponent<AttributeComponent>().maxHpValue;
        fsm.Update();
        Assert.Equal(StateType.Chase, fsm.currentState);
    }

    [Fact]
    public void ThePlayersDeathRaisesTheReviveOffer()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != battleData.playerInfo);

        // The first fatal blow uses up the player's guardian charm.
        battleData.damageComponent.Damage(enemy, battleData.playerInfo, 1e9f);
        Assert.False(battleData.playerInfo.IsDead);
        battleData.damageComponent.Damage(enemy, battleData.playerInfo, 1e9f);
        Host.Frame(1f / 30);

        Assert.True(battleData.playerInfo.IsDead);
        Assert.Contains("Revive(Clone)", Host.Screen());
        Host.Tap("GameApp/uiLayer/Revive(Clone)/reviveBtn");
        Assert.False(battleData.playerInfo.IsDead);
    }

    [Fact]
    public void AWonBattlePaysOnTheResultScreenAndContinuingReturnsToTheLobby()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        var user = app.appData.userInfo;
        BigInteger coins = BigInteger.Parse(user.coin);
        int diamonds = user.diamonds;

        foreach (var enemy in battleData.entityComponent.players.Where(p => p != battleData.playerInfo).ToList())
        {
            battleData.damageComponent.Damage(battleData.playerInfo, enemy, 1e9f);
        }
        Host.Run(10);

        Assert.True(battleData.IsWin());
        Assert.Equal(1, battleData.Ranking);
        Assert.True(BigInteger.Parse(user.coin) > coins);
        Assert.True(user.diamonds > diamonds);
        Assert.True(user.DanStar > 0);
        Host.Tap("Canvas/BattleResult(Clone)/BattleResultView/BtnContinue");
        Host.Run(2);
        Assert.IsType<LobbyStage>(app.Stage);
        Assert.Contains("startGame [button]", Host.Screen());
    }

    [Fact]
    public void ABossBattleEndsWhenTheBossFallsAndTheLobbyComesBack()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app, "Canvas/startBossGame");
        Assert.Equal(BattleType.Boss, battleData.battleType);
        Assert.Contains(battleData.bossInfo, battleData.entityComponent.players);

        battleData.damageComponent.Damage(battleData.playerInfo, battleData.bossInfo, 1e9f);
        Host.Run(4);

        Assert.True(battleData.IsWin());
        Assert.IsType<LobbyStage>(app.Stage);
    }
}
