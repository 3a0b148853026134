/*
 * Holds the player's state as one object per feature. Every field except shopBoxesData is built
 * empty along with the AppData, so a reader finds an empty piece rather than null.
 */
using System.Collections.Generic;

/// <summary>
/// The player's data. Each piece is saved on its own in local storage and loaded at the start.
/// </summary>
public class AppData
{
    public static LanguageData languageData;

    /// <summary>
    /// Looks a text id up in the shared static table, so callers need no AppData instance;
    /// languageData starts null and must be set before the first call.
    /// </summary>
    public static string GetLangStr(string id)
    {
        return languageData.GetString(id);
    }

    public UserInfo userInfo = new UserInfo();
    public ItemData itemData = new ItemData();
    public List<RoleInfo> roles = new List<RoleInfo>();
    public IapData iapData = new IapData();
    public SignInfo signInfo = new SignInfo();
    public Sign1Data sign1Data = new Sign1Data();
    public DanRewardData danRewardData = new DanRewardData();
    public WeaponSkinData weaponSkinData = new WeaponSkinData();
    public RankData rankData = new RankData();
    public LevelRewardData levelRewardData = new LevelRewardData();
    public ShopItemsData shopItemsData = new ShopItemsData();
    /// <summary>
    /// Unlike its neighbours, this field starts null and must be assigned before use.
    /// </summary>
    public ShopBoxesData shopBoxesData;
    public ShopFreeData shopFreeData = new ShopFreeData();
    public MergeData mergeData = new MergeData();
    public GuideData guideData = new GuideData();
    public TaskData taskData = new TaskData();
    public BattleResultBoxData battleResultBoxData = new BattleResultBoxData();
}
