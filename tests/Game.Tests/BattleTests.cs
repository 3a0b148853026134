/*
 * Drives whole battles through the headless Host. Each test boots the game with GameTest.Boot,
 * reaches a fight by tapping scene paths, and advances game time in seconds with Host.Run or by
 * single frames with Host.Frame. It then checks BattleData, entity components and the text that
 * Host.Screen returns. Most tests begin with StartBattle, which goes from the lobby through the
 * prepare screen to the Fight state. Many then call StopAI, so that only the test's own moves and
 * Damage calls change the fighters; a Damage of 1e9 serves as a killing blow.
 */
using System.Linq;
using System.Numerics;
using UnityEngine;
using Xunit;
using Vector3 = UnityEngine.Vector3;

/// <summary>
/// Inherits GameTest, so each test starts on a reset Host with its own empty data folder, and the
/// GM settings are set back to their defaults.
/// </summary>
public class BattleTests : GameTest
{
    /// <summary>A battle from the lobby's start button, through its prepare screen, to the fight.</summary>
    private BattleData StartBattle(GameApp app, string button = "Canvas/startGame")
    {
        // The Run calls between taps advance game time, so that the screen opened by one tap is
        // present before the next tap looks up its path; the default button is the lobby's normal
        // start, and the boss tests pass Canvas/startBossGame.
        Host.Run(1);
        Host.Tap(button);
        Host.Run(2);
        // Taps the first button on the prepare screen, which in this helper is what moves on to
        // the fight.
        Host.Tap("GameApp/uiLayer/BattlePrepare(Clone)/skillBtns0");
        Host.Run(4);
        // The cast throws if the stage data is not a BattleData, and the state check makes sure
        // that every caller gets a battle that is already in Fight.
        var battleData = (BattleData)app.Stage.stageData;
        Assert.Equal(GameState.Fight, battleData.state);
        return battleData;
    }

    /// <summary>Takes the fighters' AI and what they were doing away, so that the test moves them.</summary>
    private static void StopAI(BattleData battleData)
    {
        // Covers every fighter, the player included. Clearing the behavior tree stops new
        // decisions, CleanAction drops the current action, and a zero direction ends any movement
        // under way, so positions and skills change only when the test sets them.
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
        // The first trial whose ItemType is 2 is used; First throws if the configs hold none.
        TrialConfig heroTrial = app.configData.trialConfigs.Values.First(t => t.ItemType == 2);
        // Opens the trial screen directly by adding its system to the current stage, with no lobby
        // navigation; one frame then builds its view, so BtnUse can be tapped.
        app.Stage.AddSystem(new RoleOrWeapSkinTrialSystem(), new RoleOrWeapSkinTrialData(heroTrial, BattleType.PvP));
        Host.Frame(1f / 30);

        Host.Tap("GameApp/uiLayer/RoleOrWeapSkinTrial(Clone)/BtnUse");
        Host.Run(2);

        Assert.Empty(Host.Errors);
        // The battle's hero must be the trial's own, so the trial's Id is compared with the role
        // config's ID.
        Assert.Equal(heroTrial.Id, ((BattleData)app.Stage.stageData).playerInfo.roleConfig.ID);
        Assert.Contains("skillNames0 \"Archer skill 1\"", Host.Screen());
    }

    [Fact]
    public void TheLobbysStartBuildsThePlayerAgainstItsEnemiesWithNoBoss()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);

        Assert.Null(battleData.bossInfo);
        // One fighter per enemy on the map plus the player: a map with totalEnemyCount 9 gives 10
        // entries in players.
        Assert.Equal(battleData.mapInfo.totalEnemyCount + 1, battleData.entityComponent.players.Count);
        // Every other fighter must be hostile to the player, so a normal battle has no allies.
        Assert.All(battleData.entityComponent.players.Where(p => p != battleData.playerInfo),
            p => Assert.True(CampComponent.IsHostile(battleData.playerInfo, p)));
    }

    [Fact]
    public void AnArchersArcherBattleBringsArcherEnemiesOnly()
    {
        GameApp app = Boot();
        new ChangeUseHeroCmd(app).Send(app.appData.roles.Find(r => r.config.Career == CareerType.Archer));
        // A first login three days back and a closed guide are set, as in the mode select test, so
        // that the lobby's start opens the BattleModel mode select instead of the prepare screen
        // that StartBattle expects.
        app.localStorageSystem.SetString("first_login_time", System.DateTime.Now.AddDays(-3).Ticks.ToString());
        app.appData.guideData.closeIndex = GuideData.LAST_STEP;
        app.configData.gameConfig[65].Value = 0;
        Host.Run(1);
        Host.Tap("Canvas/startGame");
        Host.Frame(1f / 30);
        // #3 tells apart the several prefab(Clone) cards that share one name; this test needs the
        // card that starts the Archer mode.
        Host.Tap("GameApp/uiLayer/BattleModel(Clone)/content/prefab(Clone)#3/Btn");
        Host.Run(2);

        Assert.Empty(Host.Errors);
        BattleData battleData = (BattleData)app.Stage.stageData;
        // All fighters must be Archers, the player too, because of the hero change above.
        Assert.All(battleData.entityComponent.players, p => Assert.Equal(CareerType.Archer, p.roleConfig.Career));
    }

    [Fact]
    public void ANormalBattleFightsToAResultWithARanking()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);

        // Runs at most 600 game seconds, one at a time, and stops as soon as the state leaves
        // Fight; the cap keeps a stuck battle from looping forever, and the assertion below then
        // fails.
        for (int i = 0; i < 600 && battleData.state == GameState.Fight; i++)
        {
            Host.Run(1);
        }

        Assert.Equal(GameState.Over, battleData.state);
        // Ranking lies between 1 and the number of fighters: with 9 enemies, 1 to 10.
        Assert.InRange(battleData.Ranking, 1, battleData.mapInfo.totalEnemyCount + 1);
        Assert.Contains("BattleResult(Clone)", Host.Screen());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ASkillsCastRunsItsHitsAtItsHitTimesThenItsSpasticity()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        // With the AI stopped, the enemy stays one unit along x from the player, within reach of
        // the first skill.
        StopAI(battleData);
        BattleEntity player = battleData.playerInfo;
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != player && !p.IsDead);
        enemy.GetComponent<MoveComponent>().pos = player.GetComponent<MoveComponent>().pos + new Vector3(1, 0, 0);
        var enemyHp = enemy.GetComponent<CurrentAttributeComponent>();
        float hp = enemyHp.hp;
        SkillInfo attack = player.GetComponent<SkillComponent>().getSkillByIndex(0);

        // The skill is aimed from the player's own MoveComponent before it is used.
        SkillUtils.SetSkillTarget(attack, player.GetComponent<MoveComponent>(), battleData, player);
        Assert.True(SkillUtils.UseSkill(attack, player));
        Assert.IsType<NormalPreCastOrder>(player.GetCurrentOrder());
        // Elapsed times at normal speed: by 0.11s the pre-cast is over; at 0.16s the enemy's hp is
        // unchanged and at 0.22s it has dropped, so the hit falls between them; at 0.42s the
        // spasticity order runs, and at 0.67s no order is left.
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
        // The cooldown is running once the cast is over.
        Assert.True(attack.CD > 0);

        // At twice the attack speed each step takes half as long, the recovery too.
        player.GetComponent<AttributeComponent>().attackSpeedRate.skillValue = 1;
        // This second cast comes straight after the first, while CD is still above zero, and must
        // still start.
        Assert.True(SkillUtils.UseSkill(attack, player));
        // The halved trace: the cast is under way by 0.06s, spasticity by 0.29s, and nothing is
        // left at 0.34s, against 0.11, 0.42 and 0.67 above.
        Host.Frame(0.06f);
        Assert.IsType<NormalCastOrder>(player.GetCurrentOrder());
        Host.Frame(0.16f);
        Host.Frame(0.07f);
        Assert.IsType<NormalSpasticityOrder>(player.GetCurrentOrder());
        Host.Frame(0.05f);
        Assert.Null(player.GetCurrentOrder());
    }

    [Fact]
    public void AnAIChasesANearEnemyAndWhenWeakEscapesForAWhileThenPatrols()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != battleData.playerInfo && !p.IsDead);
        // Only this enemy gets a behavior tree back, chosen by its career, so it is the only
        // fighter that decides anything.
        enemy.behaviorTree = AIEntityBehaviorTreeFactory.GetBehaviorTree(enemy.roleConfig.Career);
        // Every other fighter, the player included, is moved to (100, 0, 100), so that nobody is
        // next to the enemy at first.
        battleData.entityComponent.players.Where(p => p != enemy).ToList()
            .ForEach(p => p.GetComponent<MoveComponent>().pos = new Vector3(100, 0, 100));
        FSMComponent fsm = enemy.workingData.fsm;
        // Patrol is set by hand so that the first frame starts from a known state, and full hp
        // keeps the enemy from escaping at once.
        fsm.ChangeState(StateType.Patrol);
        var enemyMove = enemy.GetComponent<MoveComponent>();
        var enemyHp = enemy.GetComponent<CurrentAttributeComponent>();
        enemyHp.hp = enemy.GetComponent<AttributeComponent>().maxHpValue;

        Host.Frame(1f / 30);
        Assert.Equal(StateType.Patrol, fsm.currentState);
        // Putting the player one unit from the enemy turns Patrol into Chase within one frame.
        battleData.playerInfo.GetComponent<MoveComponent>().pos = enemyMove.pos + new Vector3(1, 0, 0);
        Host.Frame(1f / 30);
        Assert.Equal(StateType.Chase, fsm.currentState);

        // At 1 hp the enemy has switched to Escape within two frames.
        enemyHp.hp = 1;
        Host.Frame(1f / 30);
        Host.Frame(1f / 30);
        Assert.Equal(StateType.Escape, fsm.currentState);
        // Escape lasts at least 2 seconds; once the player has been sent away, 1.5 more seconds
        // are enough to go back to Patrol.
        Host.Run(2);
        Assert.Equal(StateType.Escape, fsm.currentState);
        battleData.playerInfo.GetComponent<MoveComponent>().pos = new Vector3(100, 0, 100);
        Host.Run(1.5f);
        Assert.Equal(StateType.Patrol, fsm.currentState);
    }

    [Fact]
    public void AFallenFightersStateIsDeath()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app);
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != battleData.playerInfo && !p.IsDead);

        // Damage takes the attacker first and then the target: here the player strikes the enemy,
        // and one frame lets the enemy's FSM enter Death.
        battleData.damageComponent.Damage(battleData.playerInfo, enemy, 1e9f);
        Host.Frame(1f / 30);

        Assert.Equal(StateType.Death, enemy.workingData.fsm.currentState);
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
        // The second blow kills; a frame later the revive screen names the killer's nick in the
        // localized Revive_enemyKillyou text.
        battleData.damageComponent.Damage(enemy, battleData.playerInfo, 1e9f);
        Host.Frame(1f / 30);

        Assert.True(battleData.playerInfo.IsDead);
        Assert.Contains("killTip \"" + string.Format(AppData.GetLangStr("Revive_enemyKillyou"), enemy.nick) + "\"", Host.Screen());
        // Tapping reviveBtn brings the player back at once, with no frame run in between.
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
        // coin is a string holding an integer (a new player's is "1000"), so it is parsed to
        // BigInteger before the comparison.
        BigInteger coins = BigInteger.Parse(user.coin);
        int diamonds = user.diamonds;

        // The player kills every enemy and is the only one left, so Ranking must be 1.
        foreach (var enemy in battleData.entityComponent.players.Where(p => p != battleData.playerInfo).ToList())
        {
            battleData.damageComponent.Damage(battleData.playerInfo, enemy, 1e9f);
        }
        // Ten seconds let the battle end and the result screen pay out before the checks.
        Host.Run(10);

        Assert.True(battleData.IsWin());
        Assert.Equal(1, battleData.Ranking);
        Assert.True(BigInteger.Parse(user.coin) > coins);
        Assert.True(user.diamonds > diamonds);
        Assert.True(user.DanStar > 0);
        // BtnContinue on the result screen leads back to a LobbyStage, where the start button
        // shows again.
        Host.Tap("Canvas/BattleResult(Clone)/BattleResultView/BtnContinue");
        Host.Run(2);
        Assert.IsType<LobbyStage>(app.Stage);
        Assert.Contains("startGame [button]", Host.Screen());

        // The next battle's loading bar starts again from empty.
        app.configData.gameConfig[65].Value = 0;
        Host.Tap("Canvas/startGame");
        Host.Frame(1f / 30);
        // A transition time within 0.1 one frame after the tap shows that the bar did not carry
        // over the last battle's value.
        Assert.InRange(app.transitionSystem.time, 0, 0.1f);
    }

    [Fact]
    public void ABattlesKillsMoveThePlayerUpTheRankListAndTheClosedDayPaysOnce()
    {
        GameApp app = Boot();
        // Every entry in the Warrior kill list is set to zero kills, so the player's kills in this
        // battle put it at rank 1.
        var list = app.appData.rankData.rankByType[RankType.Kill][CareerType.Warrior];
        list.ForEach(r => r.KillCount = 0);
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        battleData.entityComponent.players.Where(p => p != battleData.playerInfo).ToList()
            .ForEach(enemy => battleData.damageComponent.Damage(battleData.playerInfo, enemy, 1e9f));
        Host.Run(10);
        Host.Tap("Canvas/BattleResult(Clone)/BattleResultView/BtnContinue");
        Host.Run(2);
        Assert.Contains("rankTxt \"1\"", Host.Screen());

        // With RewardTime set to now, the rank screen offers btnReward, which must pay exactly 50
        // diamonds.
        app.appData.rankData.RewardTime = System.DateTime.Now;
        Host.Run(1);
        int diamonds = app.appData.userInfo.diamonds;
        Host.Tap("Canvas/rank");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/uiLayer/Rank(Clone)/btnReward");
        Host.Frame(1f / 30);

        Assert.Equal(diamonds + 50, app.appData.userInfo.diamonds);
        // After a restart, the saved claim keeps btnReward off the rank screen, so the reward is
        // paid only once.
        Restart();
        Boot();
        Host.Run(1);
        Host.Tap("Canvas/rank");
        Host.Frame(1f / 30);
        Assert.DoesNotContain("btnReward", Host.Screen());
    }

    [Fact]
    public void TheBossBattleIsFreeOnceADayThenTakesATicketFromAVideoThenIsRefused()
    {
        GameApp app = Boot();
        app.configData.gameConfig[65].Value = 0;
        Host.Run(1);
        // The day's first boss start is free, and the stage becomes a BattleStage.
        Host.Tap("Canvas/startBossGame");
        Host.Run(2);
        Assert.IsType<BattleStage>(app.Stage);

        // The restart keeps the saved data, so the free start is spent and the boss button now
        // opens BossTicketView.
        Restart();
        app = Boot();
        app.configData.gameConfig[65].Value = 0;
        Host.Run(1);
        Host.Tap("Canvas/startBossGame");
        Host.Frame(1f / 30);
        // BtnNormal and then the reward popup's txtBtn give one Boss_Ticket, which the next boss
        // start uses up, leaving 0.
        Host.Tap("GameApp/uiLayer/BossTicketView(Clone)/BtnNormal");
        Host.Frame(1f / 30);
        Host.Tap("GameApp/topLayer/RewardUI(Clone)/txtBtn");
        Host.Frame(1f / 30);
        Assert.Equal(1, app.appData.itemData.GetItemByType(ItemType.Boss_Ticket).count);
        Host.Tap("Canvas/startBossGame");
        Host.Run(2);
        Assert.IsType<BattleStage>(app.Stage);
        Assert.Equal(0, app.appData.itemData.GetItemByType(ItemType.Boss_Ticket).count);

        // With both the free start and the ticket used, the boss button leaves the lobby as it is
        // and offers no ticket.
        Restart();
        app = Boot();
        Host.Run(1);
        Host.Tap("Canvas/startBossGame");
        Host.Run(2);
        Assert.IsType<LobbyStage>(app.Stage);
        Assert.DoesNotContain("BossTicketView(Clone)", Host.Screen());
    }

    [Fact]
    public void ALostBattleBringsTheSupportBoxWhoseChestComesAfterAVideo()
    {
        GameApp app = Boot();
        app.configData.gameConfig[53].Value = -1;
        BattleData battleData = StartBattle(app);
        StopAI(battleData);
        BattleEntity enemy = battleData.entityComponent.players.First(p => p != battleData.playerInfo);
        // Two 1e9 blows are needed to kill the player, as in the revive test.
        battleData.damageComponent.Damage(enemy, battleData.playerInfo, 1e9f);
        battleData.damageComponent.Damage(enemy, battleData.playerInfo, 1e9f);
        Host.Run(20);
        Host.Tap("Canvas/BattleResult(Clone)/BattleResultView/BtnContinue");
        Host.Run(2);

        // Back in the lobby, the SupportBox is shown; btnOpen adds a RewardSystem to the stage,
        // whose data must hold exactly one reward.
        Host.Tap("GameApp/uiLayer/SupportBox(Clone)/btnOpen");
        Host.Frame(1f / 30);

        var reward = (RewardData)app.Stage.GetBean<RewardSystem>().systemData;
        Assert.Equal(2001, Assert.Single(reward.rewardList).ItemId);
    }

    [Fact]
    public void TheBattleModeSelectShowsACardForEachModeAndCloses()
    {
        GameApp app = Boot();
        app.localStorageSystem.SetString("first_login_time", System.DateTime.Now.AddDays(-3).Ticks.ToString());
        app.appData.guideData.closeIndex = GuideData.LAST_STEP;
        Host.Run(1);
        Host.Tap("Canvas/startGame");
        Host.Frame(1f / 30);
        // The screen text is taken while the mode select is still open, because the close tap
        // below removes the cards.
        string cards = Host.Screen();

        Host.Tap("GameApp/uiLayer/BattleModel(Clone)/btnClose");
        Host.Frame(1f / 30);

        // Each of the four modes must have a card whose Name label reads "<mode> battle".
        foreach (string mode in new[] { "Free", "Warrior", "Archer", "Wizard" })
        {
            Assert.Contains("Name \"" + mode + " battle\"", cards);
        }
        Assert.DoesNotContain("BattleModel(Clone)", Host.Screen());
        Assert.IsType<LobbyStage>(app.Stage);
    }

    [Fact]
    public void TheGMPanelsAICountAndCareerReachTheBattle()
    {
        // openGm makes the boot open the GM panel; the GameTest constructor sets it back to false
        // for the next test.
        Config.openGm = true;
        GameApp app = Boot();
        Host.Run(1);
        // An aiCount of 2 gives two AI fighters, so three players in all with the player.
        Host.Type("GameApp/uiLayer/GM(Clone)/aiCount", "2");
        // Two taps step the AI career on twice; from the Normal that GameTest sets, this has to
        // end at Archer.
        Host.Tap("GameApp/uiLayer/GM(Clone)/btnCareer");
        Host.Tap("GameApp/uiLayer/GM(Clone)/btnCareer");
        BattleData battleData = StartBattle(app);

        Assert.Equal(3, battleData.entityComponent.players.Count);
        Assert.All(battleData.entityComponent.players.Where(p => p != battleData.playerInfo),
            p => Assert.Equal(CareerType.Archer, p.roleConfig.Career));
    }

    [Fact]
    public void ABossBattleEndsWhenTheBossFallsAndTheLobbyComesBack()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app, "Canvas/startBossGame");
        Assert.Equal(BattleType.Boss, battleData.battleType);
        // The boss is one of the entries in players.
        Assert.Contains(battleData.bossInfo, battleData.entityComponent.players);

        // A new player's side beats the boss in well under a minute and a half; the rest is margin.
        for (int second = 0; second < 300 && !(app.Stage is LobbyStage); second += 5)
        {
            // Runs in 5-second steps, at most 60 of them, and stops once the stage is the lobby
            // again.
            Host.Run(5);
        }

        Assert.True(battleData.IsWin());
        Assert.IsType<LobbyStage>(app.Stage);
    }

    [Fact]
    public void HitsOnTheBossRankTheFightersByTheirDamage()
    {
        GameApp app = Boot();
        BattleData battleData = StartBattle(app, "Canvas/startBossGame");
        StopAI(battleData);
        // mate is any fighter other than the player and the boss, so a boss battle must hold at
        // least one ally.
        BattleEntity mate = battleData.entityComponent.players.First(p => p != battleData.playerInfo && p != battleData.bossInfo);

        battleData.damageComponent.Damage(mate, battleData.bossInfo, 10);
        battleData.damageComponent.Damage(battleData.playerInfo, battleData.bossInfo, 1000);

        // damageStatistic is an array holding the fighters' own DamageStatisticSelementComponent
        // objects, sorted by BossDamage from highest to lowest, with Rank matching the position:
        // for three fighters, 1, 2, 3. The player's 1000 puts it first.
        var ranked = battleData.damageStatisticComponent.damageStatistic;
        Assert.Same(battleData.playerInfo.GetComponent<DamageStatisticSelementComponent>(), ranked[0]);
        Assert.True(mate.GetComponent<DamageStatisticSelementComponent>().BossDamage >= 10);
        Assert.Equal(ranked.OrderByDescending(d => d.BossDamage), ranked);
        Assert.Equal(Enumerable.Range(1, ranked.Length), ranked.Select(d => d.Rank));
    }
}
