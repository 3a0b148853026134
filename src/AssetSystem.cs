/*
 * Loads Unity Resources assets by path and keeps each result in a per-type dictionary, so a second
 * request for the same path returns the stored object instead of loading again. Most sprite
 * requests go through LoadSpriteBySpriteAtlas. Each helper pairs a fixed atlas path with a sprite
 * name, the atlas is loaded and cached through LoadSpriteAtlasAsset, and the sprite is then looked
 * up by name inside it. A missing atlas, or a sprite missing from its atlas, raises an exception
 * instead of returning null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AssetSystem
{
    /// <summary>
    /// These public caches are keyed by the exact path string, and callers can read or change them
    /// directly. A path that Resources.Load cannot find is stored with a null value, so later calls
    /// return that null without trying to load it again.
    /// </summary>
    public Dictionary<string,GameObject> gameObjectDic = new Dictionary<string, GameObject>();
    public Dictionary<string,TextAsset> textDic =new Dictionary<string, TextAsset>();
    public Dictionary<string, UnityEngine.Sprite> spriteDic = new Dictionary<string, Sprite>();
    public Dictionary<string,SpriteAtlas> SpriteAtlasDic =new Dictionary<string, SpriteAtlas>();
    /// <summary>
    /// This is an atlas path prefix. LoadDanIconAsset appends big or small to it, giving
    /// Texture/DanIcon/big or Texture/DanIcon/small.
    /// </summary>
    private const string DAN_ICON = "Texture/DanIcon/";
    private const string big = "big";
    private const string small = "small";
    private const string BATTLE_DAN_ICON = "Texture/DanIcon/battle";
    private const string SKILL_ICON = "Texture/SkillIcon";
    private const string NEWBIE_EQUIP = "NewbieEquip/NewbieEquip";
    private const string WEAPON_SKIN = "WeaponSkin/WeaponSkin";
    private const string RANK = "RANK/RANK";
    private const string ITEM_ICON = "Texture/ItemIcon";
    private const string ITEM_QUALITY = "Texture/QualityIcon";
    private const string bg = "bg";
    private const string quality_ = "quality_";
    private const string ROLE_ICON = "Texture/RoleIcon";
    private const string TASK_ICON = "Task/Task";
    private const string BATTLE = "Battle/Battle";
    private const string BATTLE_TIPS = "Battle/Tips";
    private const string REWARD = "Reward/Reward";
    private const string BATTLE_MODEL = "BattleModel/BattleModel";
    private const string DAN_REWARD = "DanReward/DanReward";
    private const string DIAL = "Dial/Dial";
    private const string LOBBY = "Lobby/Lobby";
    private const string Offline_Earnings = "OfflineEarnings/OfflineEarnings";
    private const string ROLE_AND_EQUIP = "RoleAndEquip/RoleAndEquip";
    private const string role_careerbg = "role_careerbg";
    private const string SIGN = "Sign/Sign";
    private const string SIGN1 = "Sign1/Sign1";
    private const string SHOP = "TreasureShop/TreasureShop";
    
    /// <summary>
    /// Message format for a sprite missing from a loaded atlas: {0} takes the atlas path and {1}
    /// the sprite name.
    /// </summary>
    private const string noTexture = "图集[ {0} ]中不存在纹理 【 {1} 】";
    private const string noAtlas = "图集不存在 :";
    /// <summary>
    /// Checks the cache first. On a miss it loads, stores and then returns the stored entry. A null
    /// path makes the dictionary throw ArgumentNullException.
    /// </summary>
    public GameObject LoadGameObject(string path)
    {
        if (gameObjectDic.ContainsKey(path))
        {
            return gameObjectDic[path];
        }
        gameObjectDic.Add(path,Resources.Load<GameObject>(path));
        return gameObjectDic[path];
    }
    
    public TextAsset LoadTextAsset(string path)
    {
        if (textDic.ContainsKey(path))
        {
            return textDic[path];
        }
        textDic.Add(path,Resources.Load<TextAsset>(path));
        return textDic[path];
    }

    public Sprite LoadSpriteAsset(string path)
    {
        if (spriteDic.ContainsKey(path))
        {
            return spriteDic[path];
        }
        spriteDic.Add(path,Resources.Load<Sprite>(path));
        return spriteDic[path];
    }
    
    /// <summary>
    /// The flag picks between two separate atlases rather than adding a suffix to the sprite name;
    /// icon is the sprite name inside the chosen atlas.
    /// </summary>
    public Sprite LoadDanIconAsset(string icon, bool isSamll = false)
    {
        var spriteAtlasPath = big;
        if (isSamll)
        {
            spriteAtlasPath = small;
        }

       
        return LoadSpriteBySpriteAtlas(DAN_ICON+spriteAtlasPath, icon);
    }
    
    internal Sprite LoadBattleDanIconAsset(string dan)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_DAN_ICON, dan);
    }
// SKILL_ICON
    
    public Sprite LoadSkillIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(SKILL_ICON, icon);
    }

    public Sprite loadNewbieEquipAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(NEWBIE_EQUIP, icon);
    }
    
    public Sprite LoadWeaponSKinAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(WEAPON_SKIN, icon);
    }

    public Sprite loadRankAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(RANK, icon);
    }
    
    public Sprite LoadItemIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(ITEM_ICON, icon);
    }
    
    /// <summary>
    /// The sprite name is bg followed by the number, so quality 3 looks up bg3 in the
    /// Texture/QualityIcon atlas.
    /// </summary>
    public Sprite LoadItemQualityBgAsset(int quality)
    {
        return LoadSpriteBySpriteAtlas(ITEM_QUALITY, bg+ quality);
    }
    
    /// <summary>
    /// Uses the same atlas as the background helper, but the name is quality_ plus the number, so
    /// quality 3 gives quality_3.
    /// </summary>
    public Sprite LoadItemQualityAsset(int quality)
    {
        return LoadSpriteBySpriteAtlas(ITEM_QUALITY, quality_+ quality);
    }
    
    public Sprite LoadRoleIconAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(ROLE_ICON, icon);
    }
    
    public Sprite LoadTaskSpriteAsset(string icon)
    {
        return LoadSpriteBySpriteAtlas(TASK_ICON, icon);
    }
    
    public Sprite LoadBattleSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(BATTLE, name);
    }
    
    public Sprite LoadBattleTipsAsset(string tip)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_TIPS, tip);
    }
    
    public Sprite LoadRewardSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(REWARD, name);
    }
    
    public Sprite loadBattleModelAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(BATTLE_MODEL, name);
    }
    
    
    public Sprite LoadDanRewardSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(DAN_REWARD, name);
    }
    
    public Sprite LoadDialSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(DIAL, name);
    }
    
    public Sprite LoadLobbySpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(LOBBY, name);
    }
    
    public Sprite LoadOfflineEarningsSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(Offline_Earnings, name);
    }
    
    
    public Sprite LoadRoleAndEquipSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(ROLE_AND_EQUIP, name);
    }
    
    
    /// <summary>
    /// Goes through the RoleAndEquip atlas helper, so career 2 becomes the sprite name
    /// role_careerbg2.
    /// </summary>
    public Sprite LoadRoleBgAsset(int career)
    {
        return LoadRoleAndEquipSpriteAsset(role_careerbg + career);
    }
    
    public Sprite LoadSignSpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(SIGN, name);
    }
    
    public Sprite LoadSign1SpriteAsset(string name)
    {
        return LoadSpriteBySpriteAtlas(SIGN1, name);
    }

    internal Sprite LoadShopAsset(string asset)
    {
        return LoadSpriteBySpriteAtlas(SHOP, asset);
    }

    #region 通用



    /// <summary>
    /// Every sprite helper above shares this atlas cache. Each atlas path is loaded only on its
    /// first request, even when that load returned null, unless the entry is removed from
    /// SpriteAtlasDic.
    /// </summary>
    public SpriteAtlas LoadSpriteAtlasAsset(string path)
    {
        if (SpriteAtlasDic.ContainsKey(path))
        {
            return SpriteAtlasDic[path];
        }
        SpriteAtlasDic.Add(path,Resources.Load<SpriteAtlas>(path));
        return SpriteAtlasDic[path];
    }

    /// <summary>
    /// Only the atlas is cached. The sprite is fetched from it by name on every call and never goes
    /// into spriteDic. A null atlas throws with the noAtlas prefix plus the path; a null sprite
    /// throws with the noTexture message.
    /// </summary>
    public Sprite LoadSpriteBySpriteAtlas(string SpriteAtlasPath, string spriteName)
    {
        SpriteAtlas atlas = LoadSpriteAtlasAsset(SpriteAtlasPath);
        if (atlas != null)
        {
            Sprite sprite = atlas.GetSprite(spriteName);
            if (sprite != null)
            {
                return sprite;
            }
            else
            {
                throw new Exception(String.Format(noTexture, SpriteAtlasPath, spriteName));
            }
        }
        else
        {
            throw new Exception(noAtlas+SpriteAtlasPath);
        }
    }

    #endregion
}
