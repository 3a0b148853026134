/*
 * Fills app.appData either from JSON saved under fixed local storage keys or, when no "user_info"
 * key exists, by CreatePlayer, and then runs one shared pass that attaches configs, skills and
 * attributes to items, roles, equips and merge slots. Items are bound before roles because each
 * equip finds its item in the bag by unique id. After that the shop is loaded, tasks are
 * refreshed, the other loaders run, and Login comes last so offline earnings use the merge board
 * that is already bound. The returned promise is resolved before it is returned, and no step waits
 * on the promise of another command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Newtonsoft.Json;
using RSG;

/// <summary>
/// Loads the player's data at the start, or makes a new player's, then counts the login and works
/// out the offline earnings. The pieces with loaders of their own are loaded through them.
/// </summary>
public class GetAppDataCmd : MsgCmd
{
    /// <summary>
    /// Twelve merge slots; indices 8 to 11 begin holding a Merge_Lock prop whose item id is
    /// MERGE_LOCK.
    /// </summary>
    private const int SLOT_COUNT = 12;
    private const int FIRST_LOCKED_SLOT = 8;
    private const int MERGE_LOCK = 1002;
    // Shop rows from this position on are chests.
    private const int CHEST_POS = 4;
    // Offline earnings stop growing after two hours.
    private const int MAX_OFFLINE_SECONDS = 7200;

    public GetAppDataCmd(GameApp _app) : base(_app) { }

    public override string GetMain()
    {
        return "";
    }

    public override void Receive(params object[] args)
    {
    }

    public override IPromise<object> Send(params object[] args)
    {
        Promise<object> p = new Promise<object>();
        AppData data = app.appData;
        if (app.localStorageSystem.HasKey("user_info"))
        {
            data.userInfo = Load<UserInfo>("user_info");
            data.itemData.items = Load<List<ItemInfo>>("item_info");
            data.roles = Load<List<RoleInfo>>("role_info");
            data.iapData = Load<IapData>("iap_data");
            data.guideData = Load<GuideData>("guide_data");
            data.mergeData = Load<MergeData>("merge_data");
            // Only these two keys fall back: when deserializing gives null, the object already in
            // data is kept.
            data.battleResultBoxData = Load<BattleResultBoxData>("battle_result_box") ?? data.battleResultBoxData;
            data.taskData = Load<TaskData>("task_data") ?? data.taskData;
        }
        else
        {
            CreatePlayer();
        }
        foreach (var item in data.itemData.items)
        {
            item.config = app.configData.itemConfig[item.ID];
            SkillUtils.InitItemSkills(app, item);
            AttributeUtils.RefreshSingleAttribute(item);
        }
        foreach (var role in data.roles)
        {
            role.config = app.configData.roleConfig[role.roleId];
            foreach (var equip in role.equipInfos)
            {
                // A null unique is an empty slot, and the itemInfo setter raises EQUIP_CHANGE only
                // when the value differs.
                equip.itemInfo = equip.unique == null ? null : data.itemData.GetItemUnique(equip.unique);
            }
            SkillUtils.InitRoleSkills(app, role);
            // Runs after the equip loop, so the role's equipInfos already point at bag items.
            AttributeUtils.RefreshAllAttribute(role);
        }
        foreach (var slot in data.mergeData.slots)
        {
            if (slot.propItemInfo != null)
            {
                slot.propItemInfo.config = app.configData.itemConfig[slot.propItemInfo.PropId];
            }
        }
        // The merge data holds the same UserInfo object, and registering it with updateSystem
        // gives it frame updates.
        data.mergeData.userInfo = data.userInfo;
        data.mergeData.videoBoxConfig = app.configData.itemConfig[MergeData.VIDEO_BOX];
        app.updateSystem.regist(data.mergeData);

        LoadShop();
        data.taskData.Refresh(app.configData.taskConfigs);

        new GetSignCmd(app).Send();
        new GetSign1Cmd(app).Send();
        new GetDanRewardDataCmd(app).Send();
        new GetRankDataCmd(app).Send();
        app.updateSystem.regist(new UpdateRankCmd(app));
        new GetWeaponSkinDataCmd(app).Send();
        new GetLevelRewardCmd(app).Send();

        Login();
        p.Resolve(null);
        return p;
    }

    /// <summary>
    /// The shop's offers, chests and free rewards, saved ones or new ones. A new shop rolls its
    /// offers and chest at once; then they roll again whenever their time runs out.
    /// </summary>
    private void LoadShop()
    {
        AppData data = app.appData;
        var configs = app.configData.shopItemConfigs;
        // A ShopBoxesData is built from the configs on every load; only the buy record and the
        // list come from storage.
        data.shopBoxesData = new ShopBoxesData(configs);
        data.shopBoxesData.boxBuyRecord = Load<Dictionary<int, int>>("shop_box_record") ?? new Dictionary<int, int>();
        data.shopItemsData = Load<ShopItemsData>("shop_items") ?? new ShopItemsData();
        data.shopBoxesData.list = Load<List<ShopBoxInfo>>("shop_boxes");
        data.shopFreeData = Load<ShopFreeData>("shop_free") ?? new ShopFreeData();
        // With no saved item list, the shop is treated as new, and any saved box list is replaced.
        bool newShop = data.shopItemsData.shopItemDatas == null;
        if (newShop)
        {
            data.shopItemsData.shopItemDatas = new List<ShopItemInfo>();
            data.shopBoxesData.list = new List<ShopBoxInfo>();
            foreach (var config in configs.Values)
            {
                // Positions 0 to 3 become offers. From position 4 on, only the first config met
                // for each position becomes a chest, so two configs at Pos 5 give one chest.
                if (config.Pos < CHEST_POS)
                {
                    data.shopItemsData.shopItemDatas.Add(new ShopItemInfo { id = config.ID });
                }
                else if (!data.shopBoxesData.list.Exists(b => b.config.Pos == config.Pos))
                {
                    data.shopBoxesData.list.Add(new ShopBoxInfo { id = config.ID, config = config });
                }
            }
        }
        data.shopItemsData.shopItemDatas.ForEach(info => info.config = configs[info.id]);
        data.shopBoxesData.list.ForEach(info => info.config = configs[info.id]);
        // The refresh time is stored as a float and is cast back to long.
        data.shopBoxesData.woodTime = (long)app.localStorageSystem.GetFloat("shop_box_refresh_time");
        if (data.shopFreeData.list == null)
        {
            data.shopFreeData.list = new List<ShopFreeInfo>();
            for (int id = 1; id <= 4; id++)
            {
                data.shopFreeData.list.Add(new ShopFreeInfo { id = id });
            }
        }
        var refreshItems = new RefreshShopItemsCmd(app);
        var refreshBoxes = new RefreshShopBoxesCmd(app);
        // A new shop rolls at once; both commands are then registered so they roll again when
        // their time runs out.
        if (newShop)
        {
            refreshItems.Send();
            refreshBoxes.Send();
        }
        app.updateSystem.regist(refreshItems);
        app.updateSystem.regist(refreshBoxes);
    }

    private T Load<T>(string key)
    {
        return JsonConvert.DeserializeObject<T>(app.localStorageSystem.GetString(key));
    }

    /// <summary>
    /// A new player: the starting coins and diamonds of game config 1 and 2, each hero with the
    /// first weapon that suits its career, the first hero in use and every other hero locked, an
    /// empty merge board whose last slots are locked, and the products not bought.
    /// </summary>
    private void CreatePlayer()
    {
        AppData data = app.appData;
        DateTime now = DateTime.Now;
        app.localStorageSystem.SetString("first_login_time", now.Ticks.ToString());
        var user = data.userInfo;
        user.registTime = now.Ticks;
        user.nick = RandomString.GetRandomName();
        // Coins are kept as a decimal string, which other code parses as a BigInteger, while
        // diamonds are an int.
        user.coin = app.configData.gameConfig[1].Value.ToString();
        user.diamonds = app.configData.gameConfig[2].Value;
        user.level = 1;
        user.Dan = 1;
        user.maxDan = 1;

        foreach (var config in app.configData.roleConfig.Values)
        {
            var role = new RoleInfo();
            role.roleId = config.ID;
            role.config = config;
            // Six slots, positions 0 to 5, matching the order of EquipInfo.GetTypeByPos.
            for (int pos = 0; pos < 6; pos++)
            {
                role.equipInfos.Add(new EquipInfo { pos = pos });
            }
            // Select is lazy, so items are created only up to the first weapon that suits the
            // career; First throws if none does.
            var weapon = app.configData.itemConfig.Values.Where(c => c.EquipType == EquipType.Weapon)
                .Select(c => ItemUtils.CreateItem(app, c.ID, 1)).First(w => ItemInfo.IsCareerWeapon(w, config.Career));
            weapon.state = true;
            data.itemData.AddItem(weapon);
            // Position 0 is the weapon slot. The link is by unique id and is resolved by the
            // binding loop in Send, which also runs after CreatePlayer.
            role.equipInfos[0].unique = weapon.unique;
            data.roles.Add(role);
        }
        RoleInfo first = data.roles[0];
        first.status = 3;
        user.roldId = first.roleId;
        user.selectRoleId = first.roleId;

        for (int i = 0; i < SLOT_COUNT; i++)
        {
            var slot = new SlotInfo();
            slot.index = i;
            if (i >= FIRST_LOCKED_SLOT)
            {
                slot.propItemInfo = new PropItemInfo(ItemType.Merge_Lock, MERGE_LOCK, 1);
            }
            data.mergeData.slots.Add(slot);
        }
        // 7, the index of the last slot created without a lock.
        data.mergeData.unlockIndex = FIRST_LOCKED_SLOT - 1;

        foreach (var id in new[] { ProductInfo.REWARD_7, ProductInfo.ALL_HERO, ProductInfo.AD_WIPE, ProductInfo.AD_WIPE_1, ProductInfo.Enjoy, ProductInfo.SKIN })
        {
            data.iapData.products.Add(new ProductInfo { productId = id });
        }

        // User info is not saved here; Login saves it.
        new SaveItemInfoCmd(app).Send();
        new SaveRoleInfoCmd(app).Send();
        new SaveIapCmd(app).Send();
        new SaveGuideDataCmd(app).Send();
        new SaveMergeCmd(app).Send();
    }

    /// <summary>
    /// Counts the login, and gives the coins the merge board earned while the game was left, for
    /// at most MAX_OFFLINE_SECONDS. The first login of a day restores the day's video counts and
    /// gives the daily bundle of product_1.
    /// </summary>
    private void Login()
    {
        var user = app.appData.userInfo;
        DateTime now = DateTime.Now;
        // A new player's lastLoginTime of 0 is year 1, so the first login always counts as a new
        // day.
        bool newDay = !Utils.SameDay(new DateTime(user.lastLoginTime), now);
        if (newDay)
        {
            user.VedioCoinMax = user.VedioDiamondMax = user.VedioDialMax = user.VedioChestMax = 0;
            user.VedioReviveMax = user.VedioBossReviveMax = 0;
            app.appData.iapData.todayAdCount = 0;
            new SaveIapCmd(app).Send();
        }
        user.loginCount++;
        user.lastLoginTime = now.Ticks;
        // Zero until OnApplicationQuit has recorded a quit, so a first start earns nothing.
        if (user.lastOfflineTime > 0)
        {
            // Three hours away gives 7200. A clock set back gives a negative span, which the next
            // check skips.
            double seconds = Math.Min(MAX_OFFLINE_SECONDS, (now - new DateTime(user.lastOfflineTime)).TotalSeconds);
            if (seconds > 0)
            {
                // Multiplied before dividing, and the seconds are truncated to an int. For
                // example, an income of 10 with an INCOME_TIME of 5 over 7200 s gives 10 * 7200 /
                // 5 = 14400.
                user.offLineCoin = app.appData.mergeData.GetTotalIncome() * (int)seconds / MergeData.INCOME_TIME;
            }
        }
        new SaveUserInfoCmd(app).Send();
        if (newDay)
        {
            // Sent after the user info is saved, once per new day.
            new IAPRewardCmd(app).Send();
        }
    }
}
