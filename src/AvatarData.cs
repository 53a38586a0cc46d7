/*
 * Holds one player character's saved state. This covers single values (level, exp, attribute point
 * counts, shop timers and refresh counters, Relice, weapon and Wenshen progress) and in-memory
 * lists of records (equipment, items, skills, several shops, Tanxian, mercenaries, collections,
 * extra attributes, Fuwen ids and offline rewards). Every value lives in GameDataManager under a
 * key made of this object's gameDataStr plus a GameDataString suffix. Property getters re-read
 * storage each time, and setters write it at once. Each list's Add/Remove/Clear methods keep the
 * list and a '$'-joined index string in step. UpLoad prunes bad equipment and item entries, then
 * appends every list's records and every key to the upload list.
 */
using UnityEngine;
using System.Collections.Generic; 

/// <summary>
/// Built with the key prefix handed to BaseData. Every key this class reads or writes is that
/// gameDataStr followed by a GameDataString constant, so instances with different prefixes never
/// share stored values.
/// </summary>
public class AvatarData : BaseData
{
    /// <summary>
    /// Backing fields like this one only mirror the last value the property read or wrote. The
    /// getter always reloads from storage, so writing the field directly would be lost on the next
    /// get and would never be persisted.
    /// </summary>
    private int nLevel;
    /// <summary>
    /// 玩家等级
    /// </summary>
    public int Level
    {
        get
        {
            // Reading storage on every get means a change made elsewhere through GameDataManager
            // under the same key shows up here immediately, with no stale cached value.
            nLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_LEVEL);
            return nLevel;
        }
        set
        {
            // The setter persists first and then updates the mirror. No range check is made, so
            // any int, including negatives, is stored exactly as given.
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_LEVEL, value);            
            nLevel = value;
        }
    }

    private string sExp;
    /// <summary>
    /// 玩家经验
    /// </summary>
    public string Exp
    {
        get
        {
            sExp = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXP);
            // A missing or empty stored string reads as "0", so a caller that parses Exp as a
            // number gets zero for a fresh character. The default is only returned, never written
            // back to storage.
            if (string.IsNullOrEmpty(sExp))
            {
                sExp = "0";
            }
            return sExp;
        }
        set
        {
            // Exp is stored through SaveData as a string rather than as an int, which matches the
            // TString type that UpLoad declares for this key.
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXP, value);            
            sExp = value; 
        }
    }

    private int nPlayerID;
    /// <summary>
    /// 玩家角色ID
    /// </summary>
    public int PlayerID
    {
        get
        {
            nPlayerID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_PLAYERID);
            return nPlayerID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_PLAYERID, value);            
            nPlayerID = value;
        }
    }

    private int nStrengthBookNum;
    /// <summary>
    /// 玩家分配力量属性的技能点数
    /// </summary>
    public int StrengthBookNum
    {
        get
        {
            // The three attribute counters follow the same pattern: a plain int under its own
            // suffix, with no cap, validation or link to LeftSkillPoint in this class.
            nStrengthBookNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM);
            return nStrengthBookNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM, value);            
            nStrengthBookNum = value;
        }
    }

    private int nAgilityBookNum;
    /// <summary>
    /// 玩家分配敏捷属性的技能点数
    /// </summary>
    public int AgilityBookNum
    {
        get
        {
            nAgilityBookNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_AGILITY_NUM);
            return nAgilityBookNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_AGILITY_NUM, value);            
            nAgilityBookNum = value;
        }
    }

    private int nIntelligenceBookNum;
    /// <summary>
    /// 玩家分配智力属性的技能点数
    /// </summary>
    public int IntelligenceBookNum
    {
        get
        {
            nIntelligenceBookNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM);
            return nIntelligenceBookNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM, value);            
            nIntelligenceBookNum = value;
        }
    }


    /// <summary>
    /// Equipped items in insertion order, which is also the order their keys appear in the saved
    /// index. UpLoad later removes entries whose Pos is 0 or repeats an earlier entry's Pos.
    /// </summary>
    private List<ItemData> equipData = new List<ItemData>();

    /// <summary>
    /// 增加一件装备
    /// </summary>
    /// <param name="data"></param>
    public void AddEquip(ItemData data,bool save=true)
    {
        // No duplicate check is made here, so adding the same item twice lists its key twice in
        // the index. With save=false the index is not rewritten, which lets a caller add many
        // entries and persist once.
        equipData.Add(data);
        if (save)
        {
            SaveEquip();
        }
    }

    /// <summary>
    /// 移除一件装备
    /// </summary>
    /// <param name="data"></param>
    public void RemoveEquip(ItemData data)
    {
        // Matches by gameDataStr rather than by reference and removes only the first match. The
        // item's own stored key is left in place; only the index is rewritten. Caching Count in
        // max does no harm because the loop breaks right after RemoveAt.
        for (int i = 0, max = equipData.Count; i < max; i++)
        {
            if (equipData[i].gameDataStr == data.gameDataStr)
            {
                equipData.RemoveAt(i);
                SaveEquip();
                break;
            }
     
        }    
    }


    /// <summary>
    /// 是否为穿戴装备
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public bool IsEquip(ItemData data)
    {
        // Membership is decided by comparing gameDataStr keys, so a different ItemData instance
        // that carries the same key counts as equipped.
        for (int i = 0, max = equipData.Count; i < max; i++)
        {
            if (equipData[i].gameDataStr == data.gameDataStr)
            {
                return true;
            }

        }

        return false;
    }

    /// <summary>
    /// 保存穿戴的装备
    /// </summary>
    private void SaveEquip()
    {
        // Builds the index by appending each key followed by '$'. For example, keys "a" and "b"
        // give "a$b$", and an empty list gives an empty string. All the list Save methods in this
        // class share this format.
        string str = string.Empty;
        foreach (var item in equipData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EQUIP, str, false);
    }

    
    /// <summary>
    /// Writes the item index in the same '$' format but skips entries whose ItemID is 0. Such
    /// entries stay in memory yet never reach storage, and UpLoad removes them from the list.
    /// </summary>
    public void SaveItem()
    {
        string str = string.Empty;
        foreach (var item in itemData)
        {
            if (item.ItemID == 0)
            {
                continue;
            }
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_ITEM, str, false);
    }


    /// <summary>
    /// Inventory items. Their keys are persisted as an index by SaveItem, which filters out ItemID
    /// 0.
    /// </summary>
    private List<ItemData> itemData=new List<ItemData>();
    /// <summary>
    /// 增加一个道具
    /// </summary>
    /// <param name="data"></param>
    public void AddItem(ItemData data,bool save=true)
    {
        // As with AddEquip, nothing checks for an existing entry with the same key or ItemID
        // before appending.
        itemData.Add(data);
        if (save)
        {
            SaveItem();
        }
    }

    /// <summary>
    /// Removes the first entry whose key equals data's key. deleteKey is called on the argument,
    /// which refers to the same stored key because the match is by gameDataStr. With
    /// deleteKey=false the record's data stays while it leaves the inventory, and with bSave=false
    /// the index rewrite is left to the caller.
    /// </summary>
    public void RemoveItem(ItemData data,bool bSave=true,bool deleteKey=true)
    {
        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].gameDataStr.Equals(data.gameDataStr))
            {
                itemData.RemoveAt(i);
                if (deleteKey)
                {
                    data.deleteKey();
                }                
                if (bSave)
                {
                    SaveItem();
                }                
                break;
            }
        }     
    }

    /// <summary>
    /// Index writer for known skills, using the same key-plus-'$' format as the other lists.
    /// </summary>
    private void SaveSkill()
    {
        string str = string.Empty;
        foreach (var item in skillData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL, str, false);
    }

    /// <summary>
    /// Known skills, kept unique by SkillUpID through AddSkill.
    /// </summary>
    private List<SkillData> skillData = new List<SkillData>();
    /// <summary>
    /// 增加一个技能
    /// </summary>
    /// <param name="data"></param>
    public void AddSkill(SkillData data,bool save=true)
    {
        // A null skill is ignored rather than added.
        if (data == null)
        {
            return;
        }
        // Deduplication is by SkillUpID, not by key. A second SkillData with an already known
        // SkillUpID is dropped silently, and nothing is saved even when save is true.
        bool bExit = false;
        foreach (var item in skillData)
        {
            if (item.SkillUpID == data.SkillUpID)
            {
                bExit = true;
                break;
            }
        }
        if (!bExit)
        {
            skillData.Add(data);
            if (save)
            {
                SaveSkill();
            }            
        }
    }

    /// <summary>
    /// Unlike RemoveEquip, removing a skill also deletes the skill's own stored key before the
    /// index is rewritten.
    /// </summary>
    public void RemoveSkill(SkillData data)
    {
        for (int i = 0; i < skillData.Count; i++)
        {
            if (skillData[i].gameDataStr == data.gameDataStr)
            {
                skillData.RemoveAt(i);
                data.deleteKey();
                SaveSkill();
                break;
            }
        }
    }

    /// <summary>
    /// Index writer for the regular shop list. SaveData is always called with false as its third
    /// argument in these index writers.
    /// </summary>
    private void SaveShopItem()
    {
        string str = string.Empty;
        foreach (var item in shopData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP, str, false);        
    }

    /// <summary>
    /// Items currently offered in the regular shop. Refresh timing for it is the separate
    /// LeftShopRefreshTime value.
    /// </summary>
    private List<ItemData> shopData = new List<ItemData>();
    public void AddShopItem(ItemData data,bool save=true)
    {
        shopData.Add(data);
        if (save)
        {
            SaveShopItem();
        }        
    }
    /// <summary>
    /// Only the index is rewritten here; the removed entry's stored key is not deleted.
    /// ClearShopItem, by contrast, deletes every entry's key.
    /// </summary>
    public void RemoveShopItem(ItemData data)
    {
        for (int i = 0; i < shopData.Count; i++)
        {
            if (shopData[i].gameDataStr == data.gameDataStr)
            {
                shopData.RemoveAt(i);
                SaveShopItem();
                break;
            }
        }
    }
    /// <summary>
    /// Keys are deleted before the list is cleared because the entries cannot be reached
    /// afterwards. The final save then writes an empty index.
    /// </summary>
    public void ClearShopItem()
    {
        for (int i = 0; i < shopData.Count; i++)
        {
            shopData[i].deleteKey();            
        }
        shopData.Clear();
        SaveShopItem();
    }



    /// <summary>
    /// Index writer for the skill shop list, in the same '$' format.
    /// </summary>
    private void SaveShopSkill()
    {
        string str = string.Empty;
        foreach (var item in skillShopData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP, str, false);           
    }

    private List<SkillData> skillShopData = new List<SkillData>();
    public void AddShopSkill(SkillData data,bool save=true)
    {
        skillShopData.Add(data);
        if (save)
        {
            SaveShopSkill();
        }        
    }

    /// <summary>
    /// Removing a skill shop entry deletes its stored key as well as dropping it from the index.
    /// </summary>
    public void RemoveShopSkill(SkillData data)
    {
        for (int i = 0; i < skillShopData.Count; i++)
        {
            if (skillShopData[i].gameDataStr == data.gameDataStr)
            {
                skillShopData.RemoveAt(i);
                data.deleteKey();
                SaveShopSkill();
                break;
            }
        }
    }

    /// <summary>
    /// Deletes each entry's key, empties the list and saves an empty index, the same order as
    /// ClearShopItem.
    /// </summary>
    public void ClearShopSkill()
    {
        for (int i = 0; i < skillShopData.Count; i++)
        {
            skillShopData[i].deleteKey();          
        }
        skillShopData.Clear();
        SaveShopSkill();
    }

    /// <summary>
    /// Index writer for the Secret shop list of SecretShopData records.
    /// </summary>
    private void SaveSecretShopItem()
    {
        string str = string.Empty;
        foreach (var item in secretShopData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP, str, false);     
    }


    private List<SecretShopData> secretShopData = new List<SecretShopData>();
    public void AddSecretShopItem(SecretShopData data,bool save=true)
    {
        secretShopData.Add(data);
        if (save)
        {
            SaveSecretShopItem();
        }
    }
    public void RemoveSecretShopItem(SecretShopData data)
    {
        // Matched by key and removed without deleting the entry's own stored data. Caching Count
        // is harmless because of the break after RemoveAt.
        for (int i = 0, max = secretShopData.Count; i < max; i++)
        {
            if (secretShopData[i].gameDataStr == data.gameDataStr)
            {
                secretShopData.RemoveAt(i);
                SaveSecretShopItem();
                break;
            }
        }
    }
    /// <summary>
    /// Deletes each record's key before emptying the list, then persists the empty index.
    /// </summary>
    public void ClearSecretShopItem()
    {
        for (int i = 0; i < secretShopData.Count; i++)
        {
            secretShopData[i].deleteKey();       
        }
        secretShopData.Clear();
        SaveSecretShopItem();
    }

    /// <summary>
    /// Refresh counter for the Secret shop, stored as a plain int. This class never resets it;
    /// callers set it.
    /// </summary>
    private int m_secretRefreshNum;
    /// <summary>
    /// 神秘商店刷新次数
    /// </summary>
    public int SecretRefreshNum
    {
        get
        {
            m_secretRefreshNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM);
            return m_secretRefreshNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM, value);            
            m_secretRefreshNum = value;
        }
    }

    /// <summary>
    /// Index writer for the Fuwen shop list. This list is separate from m_fuwenList, which holds
    /// active Fuwen ids.
    /// </summary>
    private void SaveFuwenShopItem()
    {
        string str = string.Empty;
        foreach (var item in fuwenShopData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP, str, false);     
    }


    /// <summary>
    /// Items offered in the Fuwen shop, persisted as a key index like the other shop lists.
    /// </summary>
    private List<ItemData> fuwenShopData = new List<ItemData>();
    public void AddFuwenShopItem(ItemData data,bool save=true)
    {
        fuwenShopData.Add(data);
        if (save)
        {
            SaveFuwenShopItem();
        }
    }
    /// <summary>
    /// Removes the first entry with the same key and rewrites the index; the entry's stored key
    /// stays.
    /// </summary>
    public void RemoveFuwenShopItem(ItemData data)
    {
        for (int i = 0; i < fuwenShopData.Count; i++)
        {
            if (fuwenShopData[i].gameDataStr == data.gameDataStr)
            {
                fuwenShopData.RemoveAt(i);
                SaveFuwenShopItem();
                break;
            }
        }
    }
    /// <summary>
    /// Same clear order as the other shops: delete keys, empty the list, save the empty index.
    /// </summary>
    public void ClearFuwenShopItem()
    {
        for (int i = 0; i < fuwenShopData.Count; i++)
        {
            fuwenShopData[i].deleteKey();
        }
        fuwenShopData.Clear();
        SaveFuwenShopItem();
    }

    /// <summary>
    /// Index writer for Tanxian records. It uses an indexed loop, but the '$' format is the same.
    /// </summary>
    private void SaveTanxianData()
    {
        string str = string.Empty;
        for(int i = 0,max = tanxianData.Count; i < max;i++)
        {
            str += tanxianData[i].gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_DATA, str,false);
    }

    private List<TanxianData> tanxianData = new List<TanxianData>();
    public void AddTanxianItem(TanxianData data, bool save = true)
    {
        tanxianData.Add(data);
        if(save)
        {
            SaveTanxianData();
        }
    }

    /// <summary>
    /// Linear search by TanxianID that returns the first match, or null when none exists, so
    /// callers must handle null.
    /// </summary>
    public TanxianData GetTanxianData(int id)
    {
        for(int i = 0,max = tanxianData.Count; i < max;i++)
        {
            if(tanxianData[i].TanxianID == id)
            {
                return tanxianData[i]; 
            }
        }
        return null;
    }

    /// <summary>
    /// A null argument is ignored. Otherwise the first record with the same key is removed, its
    /// stored data is deleted and the index is rewritten.
    /// </summary>
    public void RemoveTanxianItem(TanxianData data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < tanxianData.Count; i++)
        {
            if (tanxianData[i].gameDataStr == data.gameDataStr)
            {
                tanxianData.RemoveAt(i);
                data.deleteKey();                
                SaveTanxianData();
                break;
            }
        }
    }

    /// <summary>
    /// Clears every Tanxian record's stored key, then the list, then writes an empty index.
    /// </summary>
    public void ClearTanxianItem()
    {
        for (int i = 0; i < tanxianData.Count; i++)
        {
            tanxianData[i].deleteKey();
        }
        tanxianData.Clear();
        SaveTanxianData();
    }


    /// <summary>
    /// Returns the live list. Changes made through it stay in memory until one of this list's
    /// Add/Remove/Clear calls rewrites the index.
    /// </summary>
    public List<TanxianData> TanxianData
    {
        get { return tanxianData; }
    }



    /// <summary>
    /// Unspent skill points as a plain int. Nothing here stops it from going negative.
    /// </summary>
    private int nLeftSkillPoint;
    /// <summary>
    /// 玩家剩余的技能点
    /// </summary>
    public int LeftSkillPoint
    {
        get
        {
            nLeftSkillPoint = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL_POINT);
            return nLeftSkillPoint;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL_POINT, value);
            nLeftSkillPoint = value;
        }
    }

    /// <summary>
    /// These getters hand out the live lists rather than copies. Edits made through them change
    /// memory only, and storage follows when that list's Save method next runs; SaveItem,
    /// SaveMercenaryShop, SaveCollect, SaveOffline and SaveSpaceShopItem are public for that.
    /// </summary>
    public List<ItemData> EquipData
    {
        get { return equipData; }
    }

    public List<ItemData> ItemData
    {
        get { return itemData; }
    }

    public List<SkillData> SkillData
    {
        get { return skillData; }
    }

    public List<ItemData> ShopData
    {
        get { return shopData; }
    }

    public List<SecretShopData> SecretShopData
    {
        get { return secretShopData; }
    }

    public List<ItemData> FuwenShopData
    {
        get { return fuwenShopData; }
    }


    public List<SkillData> SkillShopData
    {
        get { return skillShopData; }
    }


    /// <summary>
    /// The value is only an int that is stored and returned unchanged; this class does no time
    /// arithmetic with it.
    /// </summary>
    private int nLeftShopRefreshTime;
    /// <summary>
    /// 距离商店上次刷新的时间
    /// </summary>
    public int LeftShopRefreshTime
    {
        get
        {
            nLeftShopRefreshTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP_TIME);
            return nLeftShopRefreshTime;
        }
        set
        {
            // This setter passes two extra true arguments. So do LeftSkillRefreshTime,
            // LeftMercenaryRefreshTime, WeaponExp, IsBuyMercenary and the three Wenshen setters;
            // the other setters omit them.
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP_TIME, value, true, true);            
            nLeftShopRefreshTime = value;
        }
    }


    /// <summary>
    /// The field name differs from the property name, but it is still only the mirror of the last
    /// value read or written.
    /// </summary>
    private int nLastSkillRefreshTime;
    /// <summary>
    /// 距离特殊技能商店上次刷新的时间
    /// </summary>
    public int LeftSkillRefreshTime
    {
        get
        {
            nLastSkillRefreshTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME);
            return nLastSkillRefreshTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME, value, true, true);            
            nLastSkillRefreshTime = value;
        }
    }

    private int nLeftSecretShopTime;
    /// <summary>
    /// 距离神秘商店上次刷新的时间
    /// </summary>
    public int LeftSecretShopTime
    {
        get
        {
            nLeftSecretShopTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME);
            return nLeftSecretShopTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME, value);
            nLeftSecretShopTime = value;
        }
    }

    private int nLeftMercenaryRefreshTime;
    /// <summary>
    /// 佣兵商店时间
    /// </summary>
    public int LeftMercenaryRefreshTime
    {
        get
        {
            nLeftMercenaryRefreshTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME);
            return nLeftMercenaryRefreshTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME, value, true, true);
            nLeftMercenaryRefreshTime = value;
        }
    }

    /// <summary>
    /// Mirror for ExtraLevel. Because of the read-side cap it can hold 100 even when storage holds
    /// more.
    /// </summary>
    private int nExtraLevel;

    public int ExtraLevel
    {
        get
        {
            nExtraLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL);
            // The cap applies only on read. Setting 130 stores 130, yet the getter returns 100.
            // Negative values are not raised.
            if (nExtraLevel > 100)
            {
                nExtraLevel = 100;
            }
            return nExtraLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL, value);
            nExtraLevel = value;
        }
    }

    private int nExtraSkillLevel;
    public int ExtraSkillLevel
    {
        get
        {
            nExtraSkillLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL);
            // The same read-side cap, here at 50. A stored 75 reads back as 50, while the stored
            // value stays 75.
            if (nExtraSkillLevel > 50)
            {
                nExtraSkillLevel = 50;
            }
            return nExtraSkillLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL, value);
            nExtraSkillLevel = value;
        }
    }

    /// <summary>
    /// Mercenaries the player owns. They are persisted as a key index, and MercenaryFightPos is
    /// kept alongside them.
    /// </summary>
    List<MercenaryData> mercenaryData = new List<MercenaryData>();

    public List<MercenaryData> MyMercenaryData
    {
        get { return mercenaryData; }
    }

    /// <summary>
    /// Appends without a duplicate check. bSave=false defers the index rewrite.
    /// </summary>
    public void AddMercenary(MercenaryData data, bool bSave = true)
    {
        mercenaryData.Add(data);
        if (bSave)
        {
            SaveMercenary();
        }       
    }

    /// <summary>
    /// The matched mercenary's stored key is deleted. With bSave the index is rewritten even when
    /// nothing matched, which leaves it unchanged in content.
    /// </summary>
    public void RemoveMercenary(MercenaryData data, bool bSave = true)
    {
        for (int i = 0,max = mercenaryData.Count; i < max; i++)
        {
            if (mercenaryData[i].gameDataStr == data.gameDataStr)
            {
                mercenaryData.RemoveAt(i);
                data.deleteKey();
                break;
            }
        }
        if (bSave)
        {
            SaveMercenary();
        }       
    }

    private void SaveMercenary()
    {
        string str = string.Empty;
        foreach (var item in mercenaryData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY, str, false);
    }

    /// <summary>
    /// Stored through the byte accessors, which matches the TByte upload type. The type itself
    /// limits the value to 0–255.
    /// </summary>
    private byte byMercenaryFightPos;
    public byte MercenaryFightPos
    {
        get
        {
            byMercenaryFightPos = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS);
            return byMercenaryFightPos;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS, value);
            byMercenaryFightPos = value;
        }
    }

    /// <summary>
    /// Mercenaries currently offered in the mercenary shop. Their refresh timer is
    /// LeftMercenaryRefreshTime.
    /// </summary>
    List<MercenaryData> mercenaryShopData = new List<MercenaryData>();

    public List<MercenaryData> MercenaryShopData
    {
        get { return mercenaryShopData; }
    }

    public void ClearMercenaryShop()
    {
        for (int i = 0, max = mercenaryShopData.Count; i < max; i++)
        {
            mercenaryShopData[i].deleteKey();
        }
        mercenaryShopData.Clear();
    }

    public void AddMercenaryShop(MercenaryData data, bool bSave = true)
    {
        mercenaryShopData.Add(data);
        if (bSave)
        {
            SaveMercenaryShop();
        }
    }

    /// <summary>
    /// Removes the first entry with the same key and rewrites the shop index; the record's own key
    /// is kept.
    /// </summary>
    public void RemoveMercenaryShop(MercenaryData data)
    {
        for (int i = 0, max = mercenaryShopData.Count; i < max; i++)
        {
            if (mercenaryShopData[i].gameDataStr == data.gameDataStr)
            {
                mercenaryShopData.RemoveAt(i);                
                SaveMercenaryShop();
                break;
            }
        }
    }
    

    /// <summary>
    /// Public so that callers can persist the shop index after changing the list in other ways.
    /// </summary>
    public void SaveMercenaryShop()
    {
        string str = string.Empty;
        foreach (var item in mercenaryShopData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP, str, false);
    }


    /// <summary>
    /// Cache of God road flags keyed by id. GetGodRoadData clears and refills it, and
    /// SaveGodRoadData replaces it.
    /// </summary>
    Dictionary<int, bool> m_godRoadData = new Dictionary<int, bool>();

    public void SaveGodRoadData(Dictionary<int,bool> data)
    {
        // Keeps the caller's own dictionary as the cache. A later GetGodRoadData clears and
        // refills that same object, so the caller's dictionary changes too.
        m_godRoadData = data;
        string str = string.Empty;

        foreach (var item in data)
        {
            // Each pair becomes "id~1" or "id~0" followed by '$'. For example, {1001: true, 1002:
            // false} is stored as "1001~1$1002~0$", in the dictionary's enumeration order.
            string temp = item.Key.ToString() + "~" + (item.Value ? "1" : "0");
            str += temp + "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_GODROAD_DATA, str, false);
    }

    public Dictionary<int, bool> GetGodRoadData()
    {
        string str = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_MYDATA_GODROAD_DATA);
        // Splitting on '$' leaves an empty element after the last separator. That element splits
        // on '~' into one empty string and is skipped by the IsNullOrEmpty test.
        string[] strArr = str.Split('$');
        m_godRoadData.Clear();
        for (int i = 0,max = strArr.Length; i < max; i++)
        {
            string[] data = strArr[i].Split('~');
            // Only the literal "1" means true; "0" or any other second field reads as false.
            // Dictionary.Add throws if the same id appears twice in the stored string.
            if (data.Length >= 2)
            {
                m_godRoadData.Add(MyConvert_Convert.ToInt32(data[0]), data[1].Equals("1") ? true : false);
            }
            else if (!string.IsNullOrEmpty(data[0]))
            {
                // An entry without '~', such as "1003", is read as id 1003 with the flag false.
                m_godRoadData.Add(MyConvert_Convert.ToInt32(data[0]), false);
            }
        }
        // Id 1001 is always in the result. If storage lacks it, it is added as true without
        // saving, so an empty stored string yields {1001: true}.
        if (!m_godRoadData.ContainsKey(1001))
        {
            m_godRoadData.Add(1001, true);
        }
        return m_godRoadData;
    }

    private int nRefreshMercenaryNum;
    public int RefreshMercenaryNum
    {
        get
        {
            nRefreshMercenaryNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM);
            return nRefreshMercenaryNum;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM, value);
            nRefreshMercenaryNum = value;
        }
    }

    /// <summary>
    /// Each of the three Relice colours keeps a level and an exp counter as separate ints under its
    /// own keys. Nothing here converts exp into levels.
    /// </summary>
    private int nReliceRedLevel;
    public int ReliceRedLevel
    {
        get
        {
            nReliceRedLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL);
            return nReliceRedLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL, value);
            nReliceRedLevel = value;
        }
    }

    private int nReliceRedExp;
    public int ReliceRedExp
    {
        get
        {
            nReliceRedExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_EXP);
            return nReliceRedExp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_EXP, value);
            nReliceRedExp = value;
        }
    }

    private int nReliceGreenLevel;
    public int ReliceGreenLevel
    {
        get
        {
            nReliceGreenLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL);
            return nReliceGreenLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL, value);
            nReliceGreenLevel = value;
        }
    }

    private int nReliceGreenExp;
    public int ReliceGreenExp
    {
        get
        {
            nReliceGreenExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP);
            return nReliceGreenExp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP, value);
            nReliceGreenExp = value;
        }
    }

    private int nReliceYellowLevel;
    public int ReliceYellowLevel
    {
        get
        {
            nReliceYellowLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL);
            return nReliceYellowLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL, value);
            nReliceYellowLevel = value;
        }
    }

    private int nReliceYellowExp;
    public int ReliceYellowExp
    {
        get 
        {
            nReliceYellowExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP);
            return nReliceYellowExp;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP, value);
            nReliceYellowExp = value;
        }
    }

    /// <summary>
    /// The main story id is stored as a plain int, starting from whatever GetIntData returns for a
    /// missing key.
    /// </summary>
    private int nMainStoryID;
    public int MainStoryID
    {
        get
        {
            nMainStoryID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_STORY_DATA);
            return nMainStoryID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_STORY_DATA, value);
            nMainStoryID = value;
        }
    }


    /// <summary>
    /// Public index writer for collect records, in the same key-plus-'$' format.
    /// </summary>
    public void SaveCollect()
    {
        string str = string.Empty;
        for(int i = 0,max = collectData.Count; i < max; i++)
        {
            str += collectData[i].gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_COLLECT_DATA, str, false);
    }

    private List<PetData> petData = new List<PetData>();

    /// <summary>
    /// Collect records are kept in insertion order. GetCollectData looks them up by CollectID.
    /// </summary>
    private List<CollectData> collectData = new List<CollectData>();
    /// <summary>
    /// Appends without checking CollectID, so a second record with the same id is stored but
    /// GetCollectData returns only the earlier one.
    /// </summary>
    public void AddCollect(CollectData data, bool save = true)
    {
        collectData.Add(data);
        if (save)
        {
            SaveCollect();
        }        
    }

    public List<CollectData> CollectData
    {
        get { return collectData; }
    }

    /// <summary>
    /// First match by CollectID, or null when absent.
    /// </summary>
    public CollectData GetCollectData(int nCollectID)
    {
        for(int i = 0,max = collectData.Count; i < max; i++)
        {
            if (collectData[i].CollectID == nCollectID)
            {
                return collectData[i];
            }
        }
        return null;
    }


    /// <summary>
    /// Holds at most one AttrData per eTechAttr. Each AttrData is its own stored record, and the
    /// dictionary's index string lists their keys.
    /// </summary>
    Dictionary<eTechAttr, AttrData> extraAttrDict = new Dictionary<eTechAttr, AttrData>();


    public void AddExtraAttr(eTechAttr type, int value)
    {
        if (extraAttrDict.ContainsKey(type))
        {
            // An existing entry is increased in place: a value of 5 followed by AddExtraAttr(type,
            // 3) gives 8.
            extraAttrDict[type].Value += value;
        }
        else
        {
            // The new record's key comes from AvatarDataManager.GetGameDataString, using the
            // MyAvatarData singleton's gameDataStr and the ExtraAttr type rather than this
            // instance's prefix directly.
            AttrData data = new AttrData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.gameDataStr, eGameDataType.ExtraAttr));
            data.Key = (byte)type;
            data.Value = value;
            extraAttrDict.Add(type, data);
            // The index is rewritten on this path because here the set of record keys grows.
            SaveExtraAttr();
        }
    }

    /// <summary>
    /// Adds a prebuilt record without saving the index. If the type is already present the existing
    /// record is kept, so the first record for each type wins.
    /// </summary>
    public void AddExtraAttr(eTechAttr type, AttrData data)
    {
        if (!extraAttrDict.ContainsKey(type))
        {
            extraAttrDict.Add(type, data);
        }
    }


    /// <summary>
    /// A type with no record reads as 0.
    /// </summary>
    public int GetExtraAttr(eTechAttr type)
    {
        if (extraAttrDict.ContainsKey(type))
        {
            return extraAttrDict[type].Value;
        }
        return 0;
    }


    private void SaveExtraAttr()
    {
        string str = string.Empty;
        foreach (var items in extraAttrDict)
        {
            str += items.Value.gameDataStr;
            str += "$";
        }        
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_DATA, str, false);
    }

    /// <summary>
    /// Active Fuwen ids. AddActiveFuwen keeps them unique through its Contains check.
    /// </summary>
    List<int> m_fuwenList = new List<int>();

    public void AddActiveFuwen(int id, bool save = true)
    {
        if (!m_fuwenList.Contains(id))
        {
            m_fuwenList.Add(id);
            if (save)
            {
                SaveFuwenList();
            }
        }
    }

    private void SaveFuwenList()
    {
        string str = string.Empty;
        foreach (var item in m_fuwenList)
        {
            // Stores the ids themselves rather than record keys: [3, 7] becomes "3$7$".
            str += item.ToString();
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_FUWEN_DATA, str, false);
    }

    /// <summary>
    /// Returns false and saves nothing when the id is not active. List.Remove drops only the first
    /// occurrence, which is the only one while AddActiveFuwen keeps the list unique.
    /// </summary>
    public bool RemoveFuwen(int fuwenID)
    {
        if (m_fuwenList.Contains(fuwenID))
        {
            m_fuwenList.Remove(fuwenID);
            SaveFuwenList();
            return true;
        }
        return false;
    }

    public List<int> FuwenList
    {
        get { return m_fuwenList; }
    }



    /// <summary>
    /// Weapon quality is held as a byte, so it is limited to 0–255 and uploaded as TByte.
    /// </summary>
    private byte byWeaponQuality;
    public byte WeaponQuality
    {
        get
        {
            byWeaponQuality = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY);
            return byWeaponQuality;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY, value);
            byWeaponQuality = value;
        }
    }

    private int nWeaponExp;
    public int WeaponExp
    {
        get
        {
            nWeaponExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_EXP);
            return nWeaponExp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_EXP, value, true, true);
            nWeaponExp = value;
        }
    }


    private byte byWeaponChallengeSuccess;
    public byte WeaponChallengeSuccess
    {
        get
        {
            byWeaponChallengeSuccess = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE);
            return byWeaponChallengeSuccess;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE, value);
            byWeaponChallengeSuccess = value;
        }
    }


    private byte byBuyMercenary;
    public byte IsBuyMercenary
    {
        get 
        {
            byBuyMercenary = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_BUY);
            return byBuyMercenary;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_BUY, value, true, true);
            byBuyMercenary = value;
        }
    }

    /// <summary>
    /// Offline rewards merged by ItemID. Unlike the other lists, they are persisted as id~count
    /// pairs instead of record keys.
    /// </summary>
    List<ItemData> offlineData = new List<ItemData>();

    public List<ItemData> GetOffItemList()
    {
        return offlineData;
    }

    public void AddOfflineItem(ItemData data, bool save = true)
    {
        bool exit = false;
        long count = 0;
        // An existing entry with the same ItemID absorbs data.Num, and the incoming object is
        // discarded. For example, Num 3 plus an incoming 4 leaves one entry with Num 7. The sum is
        // done in long and cast back to int, so a total beyond int range is truncated by the cast.
        for (int i = 0, max = offlineData.Count; i < max; i++)
        {
            if (offlineData[i].ItemID == data.ItemID)
            {
                exit = true;
                count = offlineData[i].Num;
                count += data.Num;
                offlineData[i].Num = (int)count;
                break;
            }
        }
        if (!exit)
        {
            offlineData.Add(data);
        }
        // The save flag applies to both the merge path and the append path.
        if (save)
        {
            SaveOffline();
        }
    }

    /// <summary>
    /// Returns the Num of the first entry with this ItemID, or 0 when absent.
    /// </summary>
    public int GetOfflineNum(int itemID)
    {
        for (int i = 0,max = offlineData.Count; i < max; i++)
        {
            if (offlineData[i].ItemID == itemID)
            {
                return offlineData[i].Num;
            }
        }
        return 0;
    }

    /// <summary>
    /// Appends without merging by ItemID and without saving. Two entries with the same ItemID can
    /// then exist, and GetOfflineNum and AddOfflineItem see only the first.
    /// </summary>
    public void RestoreItem(ItemData data)
    {
        offlineData.Add(data);
    }


    /// <summary>
    /// Empties the list and immediately stores an empty string under the offline key.
    /// </summary>
    public void ClearOffline()
    {
        offlineData.Clear();
        SaveOffline();
    }

    public void SaveOffline()
    {
        string dataStr = string.Empty;
        foreach (var item in offlineData)
        {
            // Each entry becomes "ItemID~Num$", so item 12 with 5 gives "12~5$". The items' own
            // gameDataStr keys are not part of this string.
            dataStr = dataStr + item.ItemID + "~" + item.Num;
            dataStr = dataStr + "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_OFFLINE, dataStr, false);
    }

    /// <summary>
    /// Space shop timer stored as a plain int, without the extra setter arguments some other timers
    /// pass.
    /// </summary>
    private int nLeftSpaceShopTime;
    public int LeftSpaceShopTime
    {
        get 
        {
            nLeftSpaceShopTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_TIME);
            return nLeftSpaceShopTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_TIME, value);
            nLeftSpaceShopTime = value;
        }
    }

    /// <summary>
    /// Space shop offers, persisted as a key index by the public SaveSpaceShopItem.
    /// </summary>
    List<SpaceShopData> spaceShopData = new List<SpaceShopData>();

    public List<SpaceShopData> SpaceShopData
    {
        get { return spaceShopData; }
    }


    public void SaveSpaceShopItem()
    {
        string str = string.Empty;
        foreach (var item in spaceShopData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP, str, false);
    }


    public void AddSpaceShopItem(SpaceShopData data, bool save = true)
    {
        spaceShopData.Add(data);
        if (save)
        {
            SaveSpaceShopItem();
        }
    }
    /// <summary>
    /// Removes the first matching entry by key and rewrites the index; the record's own key stays.
    /// </summary>
    public void RemoveSpaceShopItem(SpaceShopData data)
    {
        for (int i = 0, max = spaceShopData.Count; i < max; i++)
        {
            if (spaceShopData[i].gameDataStr == data.gameDataStr)
            {
                spaceShopData.RemoveAt(i);
                SaveSpaceShopItem();
                break;
            }
        }
    }
    public void ClearSpaceShopItem()
    {
        for (int i = 0; i < spaceShopData.Count; i++)
        {
            spaceShopData[i].deleteKey();
        }
        spaceShopData.Clear();
        SaveSpaceShopItem();
    }

    /// <summary>
    /// Refresh counter for the Space shop, stored and returned unchanged.
    /// </summary>
    private int m_spaceRefreshNum;
    /// <summary>
    /// 空间商店刷新次数
    /// </summary>
    public int SpaceRefreshNum
    {
        get
        {
            m_spaceRefreshNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_REFRESH_NUM);
            return m_spaceRefreshNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_REFRESH_NUM, value);
            m_spaceRefreshNum = value;
        }
    }

    /// <summary>
    /// Appends a Wenshen item without a duplicate check and, when save is true, rewrites the
    /// Wenshen index.
    /// </summary>
    public void AddWenshen(ItemData data, bool save = true)
    {
        wenshenData.Add(data);
        if (save)
        {
            SaveWenshen();
        }
    }

    /// <summary>
    /// Only the index is updated after removal; the item's stored key is not deleted.
    /// </summary>
    public void RemoveWenshen(ItemData data)
    {
        for (int i = 0,max = wenshenData.Count; i < max; i++)
        {
            if (wenshenData[i].gameDataStr == data.gameDataStr)
            {
                wenshenData.RemoveAt(i);
                SaveWenshen();
                break;
            }
        }    
    }

    private void SaveWenshen()
    {
        string str = string.Empty;
        foreach (var item in wenshenData)
        {
            str += item.gameDataStr;
            str += "$";
        }
        GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_WENSHEN, str, false);
    }

    private List<ItemData> wenshenData = new List<ItemData>();
    
    public List<ItemData> WenshenData
    {
        get { return wenshenData; }
    }

    /// <summary>
    /// Wenshen level, exp and soul are three independent ints. Each setter passes the extra true
    /// arguments to SaveIntData.
    /// </summary>
    private int m_nWenshenLevel;

    public int WenshenLevel
    {
        get
        {
            m_nWenshenLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_LEVEL);
            return m_nWenshenLevel;
        }
        set 
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_LEVEL, value, true, true);
            m_nWenshenLevel = value;
        }
    }

    private int m_nWenshenExp;
    public int WenshenExp
    {
        get 
        {
            m_nWenshenExp = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_EXP);
            return m_nWenshenExp;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_EXP, value, true, true);
            m_nWenshenExp = value;
        }
    }

    private int m_nWenshenSoul;
    public int WenshenSoul
    {
        get 
        {
            m_nWenshenSoul = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_SOUL);
            return m_nWenshenSoul;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_SOUL, value, true, true);
            m_nWenshenSoul = value;
        }
    }
    
    /// <summary>
    /// Empty override, so calling deleteKey on an AvatarData removes none of the keys this class
    /// writes.
    /// </summary>
    public override void deleteKey()
    {
    }

    /// <summary>
    /// The string becomes gameDataStr in BaseData and is the prefix for every key used here.
    /// </summary>
    public AvatarData(string str)
        : base(str)
    { }
  
    /// <summary>
    /// Appends every key this avatar owns to list, plus each list's records through AddUploadList.
    /// It also changes state: it first prunes equipment and items and rewrites their indexes when
    /// anything was removed.
    /// </summary>
    public override void UpLoad(ref List<UploadData> list)
    {
        // With an empty prefix every key would be only the bare suffix, so nothing is added.
        if (string.IsNullOrEmpty(gameDataStr))
        {
            return;
        }
        //等级
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_LEVEL, eUploadType.TInt);

        //经验
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXP, eUploadType.TString);

        //选择的角色ID
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_PLAYERID, eUploadType.TInt);
        // The eUploadType for each key matches how the property stores it: GetIntData keys use
        // TInt, Exp and every '$' index use TString, and byte keys use TByte.
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_AGILITY_NUM, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM, eUploadType.TInt);



        //穿戴装备数据
        bool updata = false;
       
        // Positions already taken by an earlier kept item; the first item for a position wins.
        List<int> posList = new List<int>();
        int pos = 0;
        for (int i = 0; i < equipData.Count; i++)
        {
            pos = equipData[i].Pos;
            // For Pos values [1, 0, 1, 2], the loop keeps the first 1, drops the 0, drops the
            // second 1 and keeps the 2. Two items remain and updata is set.
            if (pos == 0) // 如果装备无处可戴 删除这条数据
            {
                updata = true;
                equipData.RemoveAt(i);
                // Stepping back is needed because RemoveAt shifts the next element into index i;
                // without it, that element would be skipped.
                i--;                
            }
            else if(posList.Contains(pos))
            {
                updata = true;
                equipData.RemoveAt(i);
                i--;           
            }
            else
            {
                posList.Add(equipData[i].Pos);
            }
        }
        

        // The equipment index is rewritten only when pruning removed something, so the index
        // uploaded next matches the pruned list.
        if (updata)
        {
            SaveEquip();
        }            
        
        // Records go first, then the index key that lists them. The same order is used for every
        // list below.
        AddUploadList(ref list, equipData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EQUIP, eUploadType.TString);


        //道具数据

        updata = false;
        // Entries with ItemID 0 or a Num of zero or less are removed from memory, and SaveItem
        // then rewrites the item index.
        for (int i = 0; i < itemData.Count; i++)
        {
            if (itemData[i].ItemID == 0)
            {
                updata = true;
                itemData.RemoveAt(i);
                i--;
            }
            else if (itemData[i].Num <= 0)
            {
                updata = true;
                itemData.RemoveAt(i);
                i--;
            }
        }

        if (updata)
        {
            SaveItem();
        }      

        AddUploadList(ref list, itemData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_ITEM, eUploadType.TString);

        //掌握的技能
        AddUploadList(ref list, skillData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL, eUploadType.TString);


        //商店道具        
        AddUploadList(ref list, shopData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP, eUploadType.TString);

        //技能商店
        AddUploadList(ref list, skillShopData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP, eUploadType.TString);

        //神秘商店
        AddUploadList(ref list, secretShopData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM, eUploadType.TInt);

        //符文商店
        AddUploadList(ref list, fuwenShopData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP, eUploadType.TString);


        //探险
        AddUploadList(ref list, tanxianData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_DATA, eUploadType.TString);



        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL_POINT, eUploadType.TInt);
        //商店刷新时间
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP_TIME, eUploadType.TInt);

        //技能商店刷新时间
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME, eUploadType.TInt);

        //神秘商店刷新时间
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME, eUploadType.TInt);
       
        //佣兵商店刷新时间
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME, eUploadType.TInt);

        //额外等级
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL, eUploadType.TInt);

        //额外技能等级
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL, eUploadType.TInt);

        //我的佣兵数据
        AddUploadList(ref list, mercenaryData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS, eUploadType.TByte);

        //佣兵商店数据
        AddUploadList(ref list, mercenaryShopData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP, eUploadType.TString);

        //天神之路数据
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_GODROAD_DATA, eUploadType.TString);

        //刷新佣兵次数
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM, eUploadType.TInt);

        //遗物
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_RED_EXP, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP, eUploadType.TInt);

        //主线ID
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_STORY_DATA, eUploadType.TInt);

        //收集数据
        AddUploadList(ref list, collectData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_COLLECT_DATA, eUploadType.TString);

        //额外属性
        foreach (var data in extraAttrDict)
        {
            // Each AttrData adds its own keys through its UpLoad; the dictionary's index key
            // follows after the loop.
            data.Value.UpLoad(ref list);
        }
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_DATA, eUploadType.TString);

        //符文数据
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_FUWEN_DATA, eUploadType.TString);


        //专属武器
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_EXP, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE, eUploadType.TByte);


        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_MERCENARY_BUY, eUploadType.TByte);

        //真离线数据
        AddUploadList(ref list, offlineData);
        // Offline rewards go up both as their records and as the id~count string written by
        // SaveOffline.
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_OFFLINE, eUploadType.TString);

        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_TIME, eUploadType.TInt);
        AddUploadList(ref list, spaceShopData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_REFRESH_NUM, eUploadType.TInt);

        //文身
        AddUploadList(ref list, wenshenData);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_WENSHEN, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_LEVEL, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_EXP, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_MYDATA_WENSHEN_SOUL, eUploadType.TInt);
    }
}
