/*
 * Loads a battle scene asynchronously and reports its progress into the shared BattleLoadingData.
 * When loading completes, it builds a BattleData and hands it to a new BattleStage. DoStart picks
 * the scene from the battle type and starts the load coroutine. Its completion callback creates
 * the map props and boxes and the player, then either plain enemies or a boss with allied mates,
 * and every one of these gets the shared component objects held by BattleData. Enemies and mates
 * each take a random AI config and hero, then base skills, equipment, a weapon skin, AI skills,
 * attributes and finally a behaviour tree. The player must be created before any mate, because
 * mates copy the player's camp.
 */
using System.Collections.Generic;

public class BattleLoadingSystem : BaseSystem
{
    private BattleLoadingData battleLoadingData;

    /// <summary>
    /// Scene names used for normal battles; GetScene draws one of them at random.
    /// </summary>
    private List<string> BattleScenes = new List<string>();
    public BattleLoadingSystem()
    {
        BattleScenes.Add("Battle_1");
        BattleScenes.Add("Battle_2");
        BattleScenes.Add("Battle_4");
    }

    public override RSG.IPromise DoInit()
    {
        // The stage data is cast once here, and DoStart and GetScene later read the battle type
        // and the trial fields from it, so DoInit must run before either of them.
        battleLoadingData = stageData as BattleLoadingData;
        return base.DoInit();
    }

    public override RSG.IPromise DoStart()
    {
        // The progress callback runs on each poll while the scene loads; the completion callback
        // runs once, after the scene has activated, and builds all the battle data.
        app.StartCoroutine(LoadStageScene(GetScene(), delegate(UnityEngine.AsyncOperation async)
        {
            battleLoadingData.progress = async.progress;
            battleLoadingData.commit();
        }, delegate(UnityEngine.AsyncOperation async)
        {
            BattleData battleData = new BattleData();
            battleData.battleLoadingData = battleLoadingData;
            // The damage component is created first because every prop, box and entity built below
            // is given this same instance.
            battleData.damageComponent = new DamageComponent(app, battleData);
            battleData.battleType = battleLoadingData.battleType;
            // Order matters here: map data sets mapInfo, whose enemyCount drives the loops below,
            // and the player must exist before CreateMateData copies its camp.
            CreateMapData(battleData);
            CreatePlayerData(battleData);
            if (battleLoadingData.battleType == BattleType.Normal)
            {
                for (int i = 0; i < battleData.mapInfo.enemyCount; i++)
                {
                    CreateEnemyData(battleData);
                }
            }
            else
            {
                // The boss is created first so that bossInfo is already set when InitData reads it
                // below.
                CreateBossData(battleData);
                for (int i = 0; i < battleData.mapInfo.enemyCount; i++)
                {
                    CreateMateData(battleData);
                }
                // By this point the players list holds the player, the boss and every mate,
                // because InitAttribute adds each entity to it.
                battleData.damageStatisticComponent.InitData(battleData.entityComponent.players, battleData.bossInfo);
            }
            // Stored count of battles started: it is read with a default of 0, so the first battle
            // sees 0, and it is then written back incremented by one.
            battleData.isFirstBattle = app.localStorageSystem.GetInt("isFirstBattle", 0);
            app.localStorageSystem.SetInt("isFirstBattle", battleData.isFirstBattle + 1);
            app.RunWithStage(new BattleStage(), battleData);
        }));
        return base.DoStart();
    }

    private string GetScene()
    {
        // Normal battles draw one of the three listed scenes; every other battle type uses the
        // single fixed scene.
        switch (battleLoadingData.battleType)
        {
            case BattleType.Normal:
                return Utils.GetRandomInList<string>(BattleScenes);
            default:
                return "Battle_3";
        }
   
    }
   
    public override RSG.IPromise DoStop()
    {
        return base.DoStop();
    }

    protected System.Collections.IEnumerator LoadStageScene(string name, System.Action<UnityEngine.AsyncOperation> progress, System.Action<UnityEngine.AsyncOperation> complete)
    {
        // Activation is held back, so Unity pauses loading at 0.9 progress; the loop then releases
        // it, and isDone only becomes true once the scene has activated.
        var async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(name);
        async.allowSceneActivation = false;
        while (!async.isDone)
        {
            progress(async);
            if (async.progress >= 0.9f)
            {
                async.allowSceneActivation = true;
            }
            // Polling every half second keeps progress reports coarse, and completion can trail
            // the real load by up to that interval.
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }
        complete(async);
    }

    //创建游戏地图信息
    private void CreateMapData(BattleData battleData)
    {
        MapInfo mapInfo = new MapInfo();
        // The enemy count comes from GMConfig.AI_COUNT unless that is -1, in which case game
        // config entry 39 supplies it; both the total and the live count start equal.
        mapInfo.totalEnemyCount = GMConfig.AI_COUNT == -1 ? app.configData.gameConfig[39].Value : GMConfig.AI_COUNT;
        mapInfo.enemyCount = mapInfo.totalEnemyCount;
        int id;
        // Three prop spawns use item configs 8 to 10, spawn ids 1 to 3, a spawn time of 20 and a
        // timer starting at 0.
        for (int i = 0; i < 3; i++)
        {
            mapInfo.props.Add(app.configData.itemConfig[i + 8]);
            var propSpawn = new PropSpawn(new PropSpawnConfig
            {
                Id = i + 1,
                SpawnTime = 20,
            });
            propSpawn.propInfo = ItemUtils.CreateItem(app, i + 8, 1, 0, 0);
            propSpawn.propInfo.AddComponent<DamageComponent>(battleData.damageComponent);
            propSpawn.Timer = 0;
            propSpawn.commit();
            SkillUtils.InitItemSkills(app, propSpawn.propInfo);
            battleData.entityComponent.props.Add(propSpawn);
        }
        for (int i = 1; i <= 3; i++)
        {
            // For i = 1..3 this gives box item ids 1100, 1200 and 1300.
            id = i * 100 + 1000;
            mapInfo.boxes.Add(app.configData.itemConfig[id]);
        }
        BoxEntity box;
        // Ten boxes are made, each with one of those three configs at random; attributes are
        // refreshed first so hp can be filled to the max hp they produce.
        for (int i = 0; i < 10; i++)
        {
            box = new BoxEntity();
            box.AddComponent<DamageComponent>(battleData.damageComponent);
            box.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetBoxCamp();
            box.GetComponent<MoveComponent>().r = 0.7f;
            box.config = Utils.GetRandomInList<ItemConfig>(mapInfo.boxes);
            SkillUtils.InitBoxSkills(app, box);
            AttributeUtils.RefreshSingleAttribute(box);
            AttributeComponent attributeComponent = box.GetComponent<AttributeComponent>();
            CurrentAttributeComponent currentAttributeComponent = box.GetComponent<CurrentAttributeComponent>();
            currentAttributeComponent.hp = attributeComponent.maxHpValue;
            currentAttributeComponent.commit();
            battleData.entityComponent.AddBox(box);
            battleData.entityComponent.commit();
        }
        battleData.mapInfo = mapInfo;
    }

    //创建玩家初始信息
    private void CreatePlayerData(BattleData battleData)
    {
        BattleEntity player = new BattleEntity(battleData);
        player.nick = app.appData.userInfo.nick;
        // A nonzero trial hero id replaces the user's own role for this battle, and both the role
        // config and the role info are looked up by that id.
        int roleId = battleLoadingData.trialHeroID != 0 ? battleLoadingData.trialHeroID : app.appData.userInfo.roldId;
        player.roleConfig = app.configData.roleConfig[roleId];
        player.GetComponent<MoveComponent>().r = player.roleConfig.r;
        player.AddComponent<BulletComponent>(battleData.bulletComponent);
        player.AddComponent<DamageComponent>(battleData.damageComponent);
        player.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        player.AddComponent<CampComponent>(battleData.campComponent);
        player.AddComponent<WarnComponent>(battleData.warnComponent);
        player.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetNewCamp();
        player.roleMotionAction = new RoleMotionAction(battleData, player);
        // Every hero is in the user's role list, one not owned with status 0, so a trial hero is
        // found here too.
        RoleInfo roleInfo = app.appData.roles.Find(r => { return r.roleId == roleId; });
        List<SkillInfo> skills = roleInfo.GetComponent<SkillComponent>().skills;
        SkillComponent playerSkill = player.GetComponent<SkillComponent>();
        SkillUtils.InitEntitySkills(app, player);
        // Skills at indexes 2 to 4 start the battle at level 0 with no cooldown; InitCareerSkill
        // does the same for AI entities but may open some of them.
        for (int i = 0; i < 3; i++)
        {
            var skillInfo = playerSkill.getSkillByIndex(i + 2);
            skillInfo.clearCD();
            skillInfo.level = 0;
        }
        // Skills of every equipped item are added to the player, and empty equip slots are
        // skipped.
        for (int i = 0; i < roleInfo.equipInfos.Count; i++)
        {
            EquipInfo equipInfo = roleInfo.equipInfos[i];
            if (equipInfo.itemInfo == null) { continue; }
            equipInfo.itemInfo.GetComponent<SkillComponent>().skills.ForEach(delegate (SkillInfo skill)
            {
                playerSkill.AddSkill(skill);
            });
        }
        playerSkill.commit();
        HeroModelComponent heroModelComponent = player.GetComponent<HeroModelComponent>();
        heroModelComponent.roleConfig = app.configData.roleConfig[player.roleConfig.ID];
        // The weapon config is taken from equip slot 0, so that slot must hold an item at this
        // point.
        heroModelComponent.weaponConfig = roleInfo.equipInfos[0].itemInfo.config;
        heroModelComponent.weaponSkinInfo = null;
        // A trial skin id takes precedence over the skin the user has in use for this weapon type;
        // an in-use skin is copied into a new WeaponSkinInfo built from its config.
        if (battleLoadingData.trialEquipSkin != 0)
        {
            heroModelComponent.weaponSkinInfo = app.appData.weaponSkinData.GetSkinById(app, battleLoadingData.trialEquipSkin);
        }
        else
        {
            WeaponSkinInfo weaponSkinInfo = app.appData.weaponSkinData.GetUsedSkinByType(heroModelComponent.weaponConfig.WeaponType);
            if (weaponSkinInfo != null)
            {
                heroModelComponent.weaponSkinInfo = new WeaponSkinInfo(weaponSkinInfo.config);
            }
        }
        // Skin skills are added before the attribute refresh and before InitAttribute, which fills
        // hp from max hp.
        InitWeaponSKinSKill(player);
        AttributeUtils.RefreshSingleAttribute(player);
        InitAttribute(battleData, player);
        CurrentAttributeComponent currentAttributeComponent = player.GetComponent<CurrentAttributeComponent>();
        // InitAttribute gave the player a random Dan, as it does for AIs; this line overwrites it
        // with the user's own Dan.
        currentAttributeComponent.Dan = app.appData.userInfo.Dan;
        currentAttributeComponent.commit();
        battleData.playerInfo = player;
        PropComponent propComponent = player.GetComponent<PropComponent>();
        // Item 11 is attached as the player's near-death item, with its skills and the shared
        // damage component, the same way the map props are set up.
        ItemInfo nearDeathItem = ItemUtils.CreateItem(app, 11, 1, 0, 0);
        SkillUtils.InitItemSkills(app, nearDeathItem);
        nearDeathItem.AddComponent<DamageComponent>(battleData.damageComponent);
        propComponent.AddNearDeathItem(nearDeathItem);
    }

    //创建敌人初始信息
    protected void CreateEnemyData(BattleData battleData)
    {
        // This is the career chosen on the mode screen; above Normal, only AI configs whose first
        // hero has that career qualify, in addition to listing the user's Dan.
        CareerType career = GMConfig.AI_Career;
        List<AIConfig> configs = null;
        if (career > CareerType.Normal)
        {
            configs = app.configData.aiConfigs.FindAll(ai => { return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0
            && app.configData.roleConfig[ai.UseHeros[0]].Career == career; });
        } else
        {
            configs = app.configData.aiConfigs.FindAll(ai => { return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0; });
        }
        BattleEntity enemy = new BattleEntity(battleData);
        enemy.AddComponent<BulletComponent>(battleData.bulletComponent);
        enemy.AddComponent<DamageComponent>(battleData.damageComponent);
        enemy.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        enemy.AddComponent<CampComponent>(battleData.campComponent);
        enemy.AddComponent<WarnComponent>(battleData.warnComponent);
        // Each enemy gets a fresh camp from the camp component, unlike mates, which share the
        // player's camp.
        enemy.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetNewCamp();
        enemy.roleMotionAction = new RoleMotionAction(battleData, enemy);
        enemy.nick = RandomString.GetRandomName();
        enemy.aIConfig = Utils.GetRandomInList<AIConfig>(configs);
        // The hero is a random one from the chosen config's UseHeros list.
        int roldId = Utils.GetRandomInList<int>(enemy.aIConfig.UseHeros);
        enemy.roleConfig = app.configData.roleConfig[roldId];
        enemy.GetComponent<MoveComponent>().r = enemy.roleConfig.r;
        SkillUtils.InitEntitySkills(app, enemy);
        InitCareerSkill(enemy);
        InitAIEquip(enemy);
        InitAIWeaponModel(enemy);
        InitAISkill(enemy);
        InitAttribute(battleData, enemy);
        InitEnemyBehaviorTree(battleData, enemy);
    }

    private void CreateMateData(BattleData battleData)
    {
        CareerType career = GMConfig.AI_Career;
        List<AIConfig> configs = null;
        if (career > CareerType.Normal)
        {
            // Mates draw from the boss AI config list, filtered the same way as enemies.
            configs = app.configData.bossAiConfigs.FindAll(ai => {
                return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0
               && app.configData.roleConfig[ai.UseHeros[0]].Career == career;
            });
        }
        else
        {
            configs = app.configData.bossAiConfigs.FindAll(ai => { return ai.Dan.IndexOf(app.appData.userInfo.Dan) >= 0; });
        }
        BattleEntity mate = new BattleEntity(battleData);
        mate.AddComponent<BulletComponent>(battleData.bulletComponent);
        mate.AddComponent<DamageComponent>(battleData.damageComponent);
        mate.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        mate.AddComponent<CampComponent>(battleData.campComponent);
        mate.AddComponent<WarnComponent>(battleData.warnComponent);
        // Mates join the player's camp, which requires battleData.playerInfo to be set already.
        mate.GetComponent<CampElementComponent>().Camp = battleData.playerInfo.GetComponent<CampElementComponent>().Camp;
        mate.roleMotionAction = new RoleMotionAction(battleData, mate);
        mate.nick = RandomString.GetRandomName();
        mate.aIConfig = Utils.GetRandomInList<AIConfig>(configs);
        int roldId = Utils.GetRandomInList<int>(mate.aIConfig.UseHeros);
        mate.roleConfig = app.configData.roleConfig[roldId];
        mate.GetComponent<MoveComponent>().r = mate.roleConfig.r;
        SkillUtils.InitEntitySkills(app, mate);
        InitCareerSkill(mate);
        InitAIEquip(mate);
        InitAIWeaponModel(mate);
        InitAISkill(mate);
        InitAttribute(battleData, mate);
        InitMateBehaviorTree(battleData, mate);
    }

    private void CreateBossData(BattleData battleData)
    {
        BattleEntity boss = new BattleEntity(battleData);
        battleData.bossInfo = boss;
        boss.AddComponent<BulletComponent>(battleData.bulletComponent);
        boss.AddComponent<DamageComponent>(battleData.damageComponent);
        boss.AddComponent<BattleEntityComponent>(battleData.entityComponent);
        boss.AddComponent<CampComponent>(battleData.campComponent);
        boss.AddComponent<WarnComponent>(battleData.warnComponent);
        boss.GetComponent<CampElementComponent>().Camp = battleData.campComponent.GetBossCamp();
        boss.roleMotionAction = new RoleMotionAction(battleData, boss);
        boss.nick = "Boos";
        // Game config entry 75 is used as a 1-based index into bossAiConfigs, so a value of 1
        // selects the first entry.
        int idx = app.configData.gameConfig[75].Value - 1;
        boss.aIConfig = app.configData.bossAiConfigs[idx];
        int roldId = Utils.GetRandomInList<int>(boss.aIConfig.UseHeros);
        boss.roleConfig = app.configData.roleConfig[roldId];
        boss.GetComponent<MoveComponent>().r = boss.roleConfig.r;
        SkillUtils.InitEntitySkills(app, boss);
        // The boss skips InitCareerSkill, so its skills at indexes 2 to 4 stay as InitEntitySkills
        // left them; InitBossBehaviorTree gives those indexes open times instead.
        InitAIEquip(boss);
        InitAIWeaponModel(boss);
        InitAISkill(boss);
        InitAttribute(battleData, boss);
        InitBossBehaviorTree(battleData, boss);
    }

    protected void InitCareerSkill(BattleEntity player)
    {
        SkillComponent skillComponent = player.GetComponent<SkillComponent>();
        List<string> openSkillIDs = new List<string>();
        List<int> weights = new List<int>();
        // Four weights come from game config entries 40 to 43, one per outcome: open skill 2,
        // skill 3, skill 4, or all three together.
        weights.Add(app.configData.gameConfig[40].Value);
        weights.Add(app.configData.gameConfig[41].Value);
        weights.Add(app.configData.gameConfig[42].Value);
        weights.Add(app.configData.gameConfig[43].Value);
        var skillLevel = Utils.GetValueByWeight(weights);
        // The returned value is compared with the weights in order, and the first equal one
        // decides; equal weights therefore resolve to the earlier outcome, and if none matches, no
        // skill opens.
        if (skillLevel == weights[0])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(2);
            openSkillIDs.Add(skillInfo.id);
        }
        else if (skillLevel == weights[1])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(3);
            openSkillIDs.Add(skillInfo.id);
        }
        else if (skillLevel == weights[2])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(4);
            openSkillIDs.Add(skillInfo.id);
        }
        else if (skillLevel == weights[3])
        {
            SkillInfo skillInfo = skillComponent.getSkillByIndex(2);
            openSkillIDs.Add(skillInfo.id);
            skillInfo = skillComponent.getSkillByIndex(3);
            openSkillIDs.Add(skillInfo.id);
            skillInfo = skillComponent.getSkillByIndex(4);
            openSkillIDs.Add(skillInfo.id);
        }
        // Skills 2 to 4 have their cooldown cleared and get level 1 if they were chosen above,
        // otherwise level 0.
        for (int i = 0; i < 3; i++)
        {
            var skillInfo = skillComponent.getSkillByIndex(i + 2);
            skillInfo.clearCD();
            skillInfo.level = openSkillIDs.Contains(skillInfo.id) ? 1 : 0;
        }
    }

    protected void InitAIEquip(BattleEntity player)
    {
        List<ItemConfig> equips = new List<ItemConfig>();
        // The weapon always goes first in equips, because the hero model below reads equips[0] as
        // the weapon config.
        int weapon = Utils.GetRandomInList<int>(player.aIConfig.WeaponList);
        equips.Add(app.configData.itemConfig[weapon]);
        int gearCount = 0;
        // With a GearCount of 4 or more, GearCount - 3 jewelry pieces are drawn, and non-jewelry
        // picks are retried; for example, GearCount 5 gives 2 jewelry, while below 4 no jewelry is
        // forced.
        if (player.aIConfig.GearCount >= 4)
        {
            gearCount = player.aIConfig.GearCount + 1 - 4;
            while (gearCount > 0)
            {
                int gear = Utils.GetRandomInList<int>(player.aIConfig.GearList);
                ItemConfig itemConfig = app.configData.itemConfig[gear];
                if (itemConfig.EquipType == EquipType.Jewelry)
                {
                    equips.Add(itemConfig);
                    gearCount--;
                }
                if (gearCount == 0)
                {
                    break;
                }
            }
        }
        // Then up to 3 more pieces are added, each of an equip type not yet in equips, with
        // repeats redrawn; GearCount 5 ends with the weapon, 2 jewelry and 3 pieces of other
        // distinct types.
        gearCount = player.aIConfig.GearCount >= 4 ? 3 : player.aIConfig.GearCount;
        while (gearCount > 0)
        {
            int gear = Utils.GetRandomInList<int>(player.aIConfig.GearList);
            ItemConfig itemConfig = app.configData.itemConfig[gear];
            if(equips.Find(equip => { return equip.EquipType == itemConfig.EquipType; }) == null)
            {
                equips.Add(itemConfig);
                gearCount--;
            }
        }
        for (int i = 0; i < equips.Count; i++)
        {
            ItemInfo itemInfo;
            // Weapons are created at level and quality 0; other gear takes a random level and a
            // random quality from the AI config's lists.
            if (equips[i].EquipType == EquipType.Weapon)
            {
                itemInfo = ItemUtils.CreateItem(app, equips[i].ID, 1, 0, 0);
            } else
            {
                itemInfo = ItemUtils.CreateItem(app, equips[i].ID, 1, Utils.GetRandomInList<int>(player.aIConfig.GearLevel), Utils.GetRandomInList<int>(player.aIConfig.GearQuality));
            }
            SkillUtils.InitItemSkills(app, itemInfo);
            SkillComponent playerSkill = player.GetComponent<SkillComponent>();
            SkillComponent weaponSkill = itemInfo.GetComponent<SkillComponent>();
            // Only the item skills are copied onto the entity; the items themselves are not kept
            // on it.
            for (int j = 0; j < weaponSkill.skills.Count; j++)
            {
                playerSkill.AddSkill(weaponSkill.skills[j]);
            }
        }
        HeroModelComponent heroModelComponent = player.GetComponent<HeroModelComponent>();
        heroModelComponent.roleConfig = player.roleConfig;
        heroModelComponent.weaponConfig = equips[0];
    }

    protected void InitAIWeaponModel(BattleEntity player)
    {
        HeroModelComponent heroModelComponent = player.GetComponent<HeroModelComponent>();
        heroModelComponent.weaponSkinInfo = null;
        // A skin is set only when the roll is at or below WeaponSkinRate, the weapon type has at
        // least one skin, and the picked skin id has a skin config; otherwise no skin is set.
        float rate = Utils.CountRoundRandom(0f, 1f);
        if (rate <= player.aIConfig.WeaponSkinRate) {
            List<WeaponSkinInfo> weaponSkins = null;
            if (app.appData.weaponSkinData.weaponSkins.TryGetValue(heroModelComponent.weaponConfig.WeaponType, out weaponSkins) && weaponSkins.Count > 0) {
                int skinID = weaponSkins[Utils.CountRoundRandom(0, weaponSkins.Count)].ID;
                if (app.configData.skinConfigs.ContainsKey(skinID)) {
                    heroModelComponent.weaponSkinInfo = new WeaponSkinInfo(app.configData.skinConfigs[skinID]);
                }
            }
        }
        InitWeaponSKinSKill(player);
    }

    private void InitWeaponSKinSKill(BattleEntity player)
    {
        HeroModelComponent heroModelComponent = player.GetComponent<HeroModelComponent>();
        if (heroModelComponent.weaponSkinInfo != null)
        {
            var info = heroModelComponent.weaponSkinInfo;
            SkinConfig config = app.configData.skinConfigs[info.ID];
            SkillComponent skillComponent = player.GetComponent<SkillComponent>();
            // Skills and SkillLevels are read as parallel lists with matching indexes.
            for (int i = 0, count = config.Skills.Count; i < count; i++)
            {
                SkillInfo skillInfo = new SkillInfo(config.Skills[i], config.SkillLevels[i]);
                skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
                SkillUtils.InitSkillEffects(app, skillInfo);
                skillComponent.AddSkill(skillInfo);
            }
        }
    }

    protected void InitAISkill(BattleEntity player)
    {
        SkillComponent skillComponent = player.GetComponent<SkillComponent>();
        // Skills and SkillLevels of the AI config are read as parallel lists with matching
        // indexes.
        for (int i = 0; i < player.aIConfig.Skills.Count; i++)
        {
            SkillInfo skillInfo = new SkillInfo(player.aIConfig.Skills[i], player.aIConfig.SkillLevels[i]);
            skillInfo.skillConfig = app.configData.skillConfigs[skillInfo.id];
            SkillUtils.InitSkillEffects(app, skillInfo);
            skillComponent.AddSkill(skillInfo);
        }
        // Attributes are refreshed after all skills are added, and InitAttribute then reads max hp
        // from them.
        AttributeUtils.RefreshSingleAttribute(player);
    }

    protected void InitAttribute(BattleData battleData, BattleEntity player)
    {
        AttributeComponent attributeComponent = player.GetComponent<AttributeComponent>();
        CurrentAttributeComponent currentAttributeComponent = player.GetComponent<CurrentAttributeComponent>();
        // Current hp starts at max hp, at level 1 with 0 exp.
        currentAttributeComponent.hp = attributeComponent.maxHp.value;
        currentAttributeComponent.level = 1;
        currentAttributeComponent.exp = 0;
        // The Dan is drawn near the user's own and clamped to 1..11, with maxDan + 1 passed as the
        // upper bound: Dan 5 gives bounds 3 and 7, and Dan 1 gives 1 and 3.
        int minDan = UnityEngine.Mathf.Max(app.appData.userInfo.Dan - 2, 1);
        int maxDan = UnityEngine.Mathf.Min(app.appData.userInfo.Dan + 2, 11);
        currentAttributeComponent.Dan = Utils.CountRoundRandom(minDan, maxDan + 1);
        currentAttributeComponent.commit();
        // Adding the entity to the players list here is what places every entity, the player
        // included, in the battle's player list.
        battleData.entityComponent.players.Add(player);
        // This flag is set last, after the commit and after the entity is added to the list.
        currentAttributeComponent.IsCreateOver = true;
    }

    protected void InitEnemyBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        // The behaviour tree is chosen by the hero's career and is transitioned straight away with
        // this entity's working data.
        player.behaviorTree = AIEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }

    private void InitBossBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        // Boss skill slots 2 to 4 get their open times from game config entries 70 to 72.
        player.workingData.skillOpenTimes[2] = app.configData.gameConfig[70].Value;
        player.workingData.skillOpenTimes[3] = app.configData.gameConfig[71].Value;
        player.workingData.skillOpenTimes[4] = app.configData.gameConfig[72].Value;
        player.behaviorTree = BossEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }

    private void InitMateBehaviorTree(BattleData battleData, BattleEntity player)
    {
        player.workingData = new AIEntityWorkingData();
        player.workingData.player = player;
        player.workingData.battleData = battleData;
        // Mates look for boxes within a range of 15.
        player.workingData.MateFindBoxRange = 15;
        player.behaviorTree = MateEntityBehaviorTreeFactory.GetBehaviorTree(player.roleConfig.Career);
        player.behaviorTree.Transition(player.workingData);
    }
}
