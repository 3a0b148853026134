/*
 * Keeps the player's item list and answers lookups over it. AddItem, RemoveItem and ItemChange
 * pass ITEM_CHANGE to changeProperty after an edit, and WeapenChanged passes WEAPON_CHANGE. Each
 * single-item lookup is a linear scan that returns the first match or null. The lookups that read
 * config need every item's config to be set.
 */
using System;
using System.Collections.Generic;

public class ItemData : IData {
    //物品变更
    public const string ITEM_CHANGE = "item-change";
    //装备替换
    public const string WEAPON_CHANGE = "weapon-change";

    public List<ItemInfo> items = new List<ItemInfo>();

    public void AddItem(ItemInfo itemInfo) {
        items.Add(itemInfo);
        // Keeps the list in ascending quality after each insert. List.Sort is not stable, so items
        // of equal quality may swap places.
        items.Sort((a, b) => { return a.quality - b.quality; });
        changeProperty(ITEM_CHANGE);
    }
    public void RemoveItem(ItemInfo itemInfo) {
        items.Remove(itemInfo);
        changeProperty(ITEM_CHANGE);
    }

    public void ItemChange() {
        changeProperty(ITEM_CHANGE);
    }
    public ItemInfo GetItemByConfigId(int id) {
        //循环遍历物品列表，查询配置id是否和指定id一致，一致则返回该配置信息
        for (int i = 0; i < items.Count; i++) {
            if (items[i].config.ID == id)
                return items[i];
        }
        return null;
    }

    public ItemInfo GetItemByType(ItemType itemType) {
        //循环遍历物品列表，查询配置类型是否和指定类型一致，一致则返回该物品
        for (int i = 0; i < items.Count; i++) {
            if (items[i].config.Type == itemType)
                return items[i];
        }
        return null;
    }

    public ItemInfo GetItemUnique(string unique) {
        for (int i = 0; i < items.Count; i++) {
            if (items[i].unique == unique)
                return items[i];
        }
        return null;
    }


    /// <summary>
    /// Matches the item's own ID, whereas GetItemByConfigId matches config.ID.
    /// </summary>
    public ItemInfo GetWeaponById(int Id) {
        //循环遍历物品列表，查询物品id是否和指定id一致，一致则返回该物品
        for (int i = 0; i < items.Count; i++) {
            if (items[i].ID == Id)
                return items[i];
        }
        return null;
    }

    /// <summary>
    /// 获取指定装备列表
    /// </summary>
    public List<ItemInfo> GetEquipByTypeAndCareer(EquipType type, CareerType careerType) {
        // Returns only unequipped items (state false) of the given EquipType, and the weapon-type
        // filter applies only when type is Weapon. Careers other than these three get null, not an
        // empty list.
        switch (careerType) {
            case CareerType.Warrior:
                return items.FindAll((item) => {
                    return !item.state && item.config.EquipType == type && (type != EquipType.Weapon || item.config.WeaponType == WeaponType.Sword || item.config.WeaponType == WeaponType.Dagger || item.config.WeaponType == WeaponType.Axe);
                });
            case CareerType.Wizard:
                return items.FindAll((item) => {
                    return !item.state && item.config.EquipType == type && (type != EquipType.Weapon || item.config.WeaponType == WeaponType.Wand);
                });
            case CareerType.Archer:
                return items.FindAll((item) => {
                    return !item.state && item.config.EquipType == type && (type != EquipType.Weapon || item.config.WeaponType == WeaponType.Arch);
                });
            default:
                return null;
        }
    }

    /// <summary>
    /// Among all weapons that IsCareerWeapon accepts for the career, equipped or not, picks the one
    /// with the largest ID. On equal IDs the earlier item wins, and the result is null when none
    /// qualify.
    /// </summary>
    public ItemInfo GetMaxLevelCareerWeapon(CareerType careerType) {
        ItemInfo maxEquip = null;
        for (int i = 0; i < items.Count; i++) {
            ItemInfo item = items[i];
            if (item.config.EquipType == EquipType.Weapon) {
                if (ItemInfo.IsCareerWeapon(item, careerType)) {
                    if (maxEquip == null || maxEquip.ID < item.ID) {
                        maxEquip = item;
                    }
                }

            }
        }
        return maxEquip;
    }


    public void WeapenChanged() {
        changeProperty(WEAPON_CHANGE);
    }
}
