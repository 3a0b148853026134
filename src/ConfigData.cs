/*
 * Loads every config table once, in the constructor, from text assets under Config/ through the
 * AssetSystem, parsing each as a JSON list. Most tables become dictionaries keyed by their ID. Box
 * rows are grouped by BoxId and attribute rows by Level, so one key yields several rows. The tips,
 * AI and rank tables stay lists, and the sensitive words become an array.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// The config tables, read from the JSON text assets in Resources/Config, one array of rows a
/// table, and keyed as the game looks them up.
/// </summary>
public class ConfigData
{
    public Dictionary<int, GameConfig> gameConfig;
    public Dictionary<int, ItemConfig> itemConfig;
    public Dictionary<int, List<BoxConfig>> boxByBoxIdConfigs;
    public Dictionary<int, List<AttributeLevelConfig>> attributeByLevel;
    public Dictionary<int, RoleConfig> roleConfig;
    public Dictionary<int, SkinConfig> skinConfigs;
    public Dictionary<string, SkillConfig> skillConfigs;
    public Dictionary<int, EffectConfig> effectConfigs;
    public Dictionary<int, BuffConfig> buffConfigs;
    public Dictionary<int, ProjectileConfig> projectileConfigs;
    public Dictionary<int, PlayerExpConfig> playerExpConfigs;
    public Dictionary<int, SignConfig> signConfig;
    public Dictionary<int, DanConfig> danConfigs;
    public Dictionary<int, LotteryConfig> lotteryConfigs;
    public Dictionary<int, ShopItemConfig> shopItemConfigs;
    public Dictionary<int, TrialConfig> trialConfigs;
    public Dictionary<int, TaskConfig> taskConfigs;
    public Dictionary<string, LanguageConfig> languageConfigs;
    public List<TipsConfig> tipsConfigs;
    public List<AIConfig> aiConfigs;
    public List<AIConfig> bossAiConfigs;
    public List<RankAIConfig> rankAIConfigs;
    public List<RankRewardConfig> rankRewardConfigs;
    public string[] SensitiveWordsData;

    private AssetSystem assetSystem;

    public ConfigData(AssetSystem assetSystem)
    {
        // Must be set before the first Table call below, since every load reads through it.
        this.assetSystem = assetSystem;
        // ToDictionary throws on a duplicate key, so two rows with the same ID in one table stop
        // the whole load.
        gameConfig = Table<GameConfig>("GameConfig").ToDictionary(c => c.ID);
        itemConfig = Table<ItemConfig>("ItemConfig").ToDictionary(c => c.ID);
        // Each group keeps its rows in file order, and a BoxId with no rows gets no key at all.
        boxByBoxIdConfigs = Table<BoxConfig>("BoxConfig").GroupBy(c => c.BoxId).ToDictionary(g => g.Key, g => g.ToList());
        attributeByLevel = Table<AttributeLevelConfig>("AttributeLevelConfig").GroupBy(c => c.Level).ToDictionary(g => g.Key, g => g.ToList());
        roleConfig = Table<RoleConfig>("RoleConfig").ToDictionary(c => c.ID);
        skinConfigs = Table<SkinConfig>("SkinConfig").ToDictionary(c => c.ID);
        skillConfigs = Table<SkillConfig>("SkillConfig").ToDictionary(c => c.ID);
        effectConfigs = Table<EffectConfig>("EffectConfig").ToDictionary(c => c.ID);
        buffConfigs = Table<BuffConfig>("BuffConfig").ToDictionary(c => c.ID);
        projectileConfigs = Table<ProjectileConfig>("ProjectileConfig").ToDictionary(c => c.ID);
        playerExpConfigs = Table<PlayerExpConfig>("PlayerExpConfig").ToDictionary(c => c.ID);
        signConfig = Table<SignConfig>("SignConfig").ToDictionary(c => c.ID);
        danConfigs = Table<DanConfig>("DanConfig").ToDictionary(c => c.ID);
        lotteryConfigs = Table<LotteryConfig>("LotteryConfig").ToDictionary(c => c.ID);
        shopItemConfigs = Table<ShopItemConfig>("ShopItemConfig").ToDictionary(c => c.ID);
        trialConfigs = Table<TrialConfig>("TrialConfig").ToDictionary(c => c.ID);
        taskConfigs = Table<TaskConfig>("TaskConfig").ToDictionary(c => c.ID);
        languageConfigs = Table<LanguageConfig>("LanguageConfig").ToDictionary(c => c.ID);
        tipsConfigs = Table<TipsConfig>("TipsConfig");
        aiConfigs = Table<AIConfig>("AIConfig");
        // Boss AI rows use the same AIConfig type as the normal AI table but come from their own
        // asset.
        bossAiConfigs = Table<AIConfig>("BossAIConfig");
        rankAIConfigs = Table<RankAIConfig>("RankAIConfig");
        rankRewardConfigs = Table<RankRewardConfig>("RankRewardConfig");
        // This asset is a JSON array of plain strings, not of row objects.
        SensitiveWordsData = Table<string>("SensitiveWords").ToArray();
    }

    private List<T> Table<T>(string name)
    {
        // The name is the asset path under Config; its text must be a JSON array, which is parsed
        // into a new list of T.
        return JsonConvert.DeserializeObject<List<T>>(assetSystem.LoadTextAsset("Config/" + name).text);
    }
}
