/*
 * Keeps a player's lasting game-wide state in memory and mirrors it into GameDataManager storage:
 * currencies, counters, timers, flags and several lists of child records. Most scalar properties
 * read storage again on every get and write through on every set, so their backing fields only
 * hold the last value seen. Many keys are prefixed with this object's gameDataStr, while others
 * use bare constant keys. Each list is saved as one index string, built by joining its elements'
 * gameDataStr values with a trailing "$" on each, and the whole string is rewritten after a
 * change. Battle records are created on demand, and a challenge success unlocks dependent
 * challenges listed in the challenge table. UpLoad appends the same keys and list contents, in a
 * fixed order, to a caller-supplied list of UploadData.
 */
using System.Collections.Generic;

/// <summary>
/// Inherits from BaseData, which supplies gameDataStr, the key prefix used by most properties
/// below, and the AddUploadData and AddUploadList helpers that UpLoad calls.
/// </summary>
public class ForverData:BaseData
{
    /// <summary>
    /// Only a cache: the GameDataIndex getter overwrites it from storage on every read.
    /// </summary>
    private int nGameDataIndex = 0; //存档几

    //GameSetting
    private int nKey1 = 0;
    private int nKey2 = 0;
    /// <summary>
    /// Cached device identifier. A null or empty value makes DeviceUniqueIdentifier read storage
    /// again.
    /// </summary>
    private string device_Unique_Identifier = null;

    /// <summary>
    /// From here on, the scalar fields are last-seen copies. Each property getter refreshes its
    /// field from GameDataManager before returning it, so storage, not the field, is the source of
    /// truth.
    /// </summary>
    private int nDiamond = 0;
    private int nRedDiamond = 0;
    private int nGold = 0;
    private byte byTarotMonth = 0;
    private byte byTarotDay = 0;
    private int nTowerFloor = 0;
    private int nProtectHpLevel = 0;
    private int nProtectDefenceLevel = 0;
    private int nProtectHpRateLevel = 0;
    private int nLastChooseHero = 0;
    private byte byDepotPage = 0;
    private int nLotteryMoney = 0;
    private int nTowerNum = 0;
    private int nTowerBuyNum = 0;
    private int nForverFloor = 0;
    private byte byAutoSkill = 0;
    private byte byFirstRecharge = 0;
    private int nExtraDropRate = 0;
    private int nTotalPay = 0;
    private byte byTotalPlayState = 0;

    private int m_sponsorID = 0;	//赞助数元宝ID

    private byte bySignInDay = 0;
    private byte byHasSignIn = 0;
    private byte byLastSignDay = 0;
    private byte byResetForver = 0;
    private int nForverDifficulty = 0;
    private int m_currForverAwardID = 0;
    private byte byMissionNum = 0;

    private int m_leftTarotTime = 0;
    private int m_leftLotteryTime = 0;
    private int m_leftTowerTime = 0;
    private int m_leftForverTime = 0;

    private int m_firstLogined = 0;

    private byte m_bBuyGift = 0;
    private byte m_bGuideFinished = 0;
    private byte m_byWhiteAccount = 0;
    private byte m_byAccountLocked = 0;

    /// <summary>
    /// These two time strings use bare keys without the gameDataStr prefix, unlike the offline and
    /// cloud strings below.
    /// </summary>
    private string m_lastNetTime = null;
    private string m_lastTimerTime = null;

    private int m_advertisingNum = 0;
    private int m_leftAdvertisingTime = 0;
    private int m_totalAdvertisingSponsor = 0;

    private byte m_byExtraOfflineAward = 0;
    private string m_startOfflineTime = null;
    private string m_lastOfflineAwardTime = null;
    private int m_nOfflinePlayerID = 0;

    /// <summary>
    /// Cloud-sync values. Their getters return whatever GetStringData yields, with no default
    /// substituted.
    /// </summary>
    private string m_cloundAccount = null;
    private string m_cloundPassword = null;
    private string m_cloundUUID = null;
    private string m_cloundUpLoadUUID = null;
    private string m_lastUpTime = null;
    private string m_lastDownTime = null;

    private int m_friendship = 0;
    /// <summary>
    /// Spending totals kept as strings. Their getters substitute "0" when storage holds null or
    /// empty, but they never write that default back.
    /// </summary>
    private string m_costGold = null;
    private string m_costDiamond = null;
    private string m_costRedDiamond = null;

    private int m_titleID = 0;
    private string m_lastSalaryTime = null;

    private byte m_isExistCityMaster = 0;
    private byte m_byRestoreDifficulty = 0;
    private byte m_byFiveStar = 0;
    //////////////////////////////////////////////////////////////////////////
    private List<UnLockheroData> UnLockHeros = new List<UnLockheroData>();	//解锁的英雄
    /// <summary>
    /// Each list is saved as a single index string under its own key. Every property returns the
    /// live list, so a caller that changes it directly must also call the matching public Save
    /// method (SaveMission, SaveDepot, SaveMapTrusteeship, SaveLottery) for the change to persist.
    /// </summary>
    private List<AchieveData> achieveList = new List<AchieveData>();
    private List<MissionData> missionList = new List<MissionData>();
    private List<TarotData> tarotList = new List<TarotData>();
    private List<ItemData> depotList = new List<ItemData>();
    private List<ItemData> mapTrusteeshipList = new List<ItemData>();
    private List<BattleData> battleDataList = new List<BattleData>();
    private List<ItemData> lotteryList = new List<ItemData>();
    private List<EggData> eggData = new List<EggData>();
    /// <summary>
    /// Plain integer IDs, saved with ToString instead of a gameDataStr; for example, IDs 3 and 7
    /// are saved as "3$7$".
    /// </summary>
    private List<int> m_cdkList = new List<int>();
    private List<int> m_giftShopList = new List<int>();
    private List<TimeGiftData> m_timeGiftList = new List<TimeGiftData>();

    /// <summary>
    /// Passes the key string to BaseData. Nothing is loaded here, so every list starts empty until
    /// the Add methods fill it.
    /// </summary>
    public ForverData(string str)
    : base(str)
	{
    }

    /// <summary>
    /// The body is empty, so calling deleteKey on this object removes no stored keys. This differs
    /// from the list entries, whose own deleteKey runs when ClearMission, ClearTarotData or
    /// ClearLottery empties their lists.
    /// </summary>
    public override void deleteKey()
	{
	}

    /// <summary>
    /// Reads storage on every get under the bare GAMEDATA_INDEX key, so unlike Key1 and Key2 there
    /// is no lazy cache.
    /// </summary>
    public int GameDataIndex
    {
        get
        {
            nGameDataIndex = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_INDEX);
            return nGameDataIndex;
        }
        set
        {
            this.nGameDataIndex = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_INDEX, this.nGameDataIndex);
        }
    }
    /// <summary>
    /// Lazy-loaded, but a stored 0 looks the same as "not loaded", so a key whose real value is 0
    /// is read from storage on every access.
    /// </summary>
    public int Key1
    {
        get
        {
            if (nKey1 == 0)
            {
                nKey1 = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_KEY1);
            }
            return nKey1;
        }
        set
        {
            // Updates the cache and storage together. After a nonzero set, later gets return the
            // cached value without touching storage.
            this.nKey1 = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_KEY1, value);
        }
    }
    /// <summary>
    /// Same lazy pattern as Key1, under the KEY2 constant.
    /// </summary>
    public int Key2
    {
        get
        {
            if (nKey2 == 0)
            {
                nKey2 = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_KEY2);
            }
            return nKey2;
        }
        set
        {
            this.nKey2 = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_KEY2, value);
        }
    }
    /// <summary>
    /// Uses the bare DEVICE_UNIQUEIDENTIFIER key and the same lazy rule as Key1, with an empty
    /// string taking the place of zero as the trigger to reload.
    /// </summary>
    public string DeviceUniqueIdentifier
    {
        get
        {
            if (string.IsNullOrEmpty(device_Unique_Identifier))
            {
                device_Unique_Identifier = GameDataManager.GetStringData(GameDataString.DEVICE_UNIQUEIDENTIFIER);
            }
            return device_Unique_Identifier;
        }
        set
        {
            device_Unique_Identifier = value;
            GameDataManager.SaveData(GameDataString.DEVICE_UNIQUEIDENTIFIER, value);
        }
    }
    /// <summary>
    /// Diamond is stored twice under bare keys: the plain value, and a companion made by
    /// Common.EncryptNumber with LoginInit.GameGuardkey1 and GameGuardkey2.
    /// </summary>
    public int Diamond
    {
        get
        {
            nDiamond = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND, true);
            int nDiamondEncrypt = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT);
            // If the pair fails Common.IsNumberAccordFormula, the getter reports 0. Storage is
            // left unchanged, so every later read also reports 0 until a set rewrites both keys.
            if (!Common.IsNumberAccordFormula(nDiamond, nDiamondEncrypt, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                nDiamond = 0; 

            return nDiamond;
        }
        set
        {
            nDiamond = value;
            // Writes the plain value, then its encrypted companion. Both writes are needed for the
            // next get to pass the check, so any code that stores diamonds by another route must
            // keep the two keys in step.
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND, nDiamond, true);
            int nDiamondEncrypt = Common.EncryptNumber(nDiamond, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2); 
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT, nDiamondEncrypt);	
        }
    }
    /// <summary>
    /// Same two-key scheme as Diamond, under the RED_DIAMOND and RED_DIAMOND_ENCRYPT keys.
    /// </summary>
    public int RedDiamond
    {
        get
        {
            nRedDiamond = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_RED_DIAMOND, true);
            int nValue = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_RED_DIAMOND_ENCRYPT);
            if (!Common.IsNumberAccordFormula(nRedDiamond, nValue, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2))
                nRedDiamond = 0;

            // This getter has a side effect: a verified balance above 100000 writes 6 into
            // IsAccountLocked each time it is read. For example, 100001 sets it and 100000 does
            // not. The check runs after the mismatch reset, so a failed pair reads as 0 and never
            // triggers it.
            if (nRedDiamond > 100000)
                IsAccountLocked = 6;

            return nRedDiamond;
        }
        set
        {
            nRedDiamond = value;
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_RED_DIAMOND, nRedDiamond, true);
            int nValue = Common.EncryptNumber(nRedDiamond, LoginInit.GameGuardkey1, LoginInit.GameGuardkey2);
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_RED_DIAMOND_ENCRYPT, nValue);
        }
    }
    /// <summary>
    /// Gold has no encrypted companion and is checked against nothing on read.
    /// </summary>
    public int Gold
    {
        get
        {
            nGold = GameDataManager.GetIntData(GameDataString.GAMEDATA_FORVERDATA_GOLD, true);		
            return nGold;
        }
        set
        {
            nGold = value;
            // Passes a second true flag to SaveIntData, as the Left...Time setters do, which the
            // Diamond and RedDiamond setters do not.
            GameDataManager.SaveIntData(GameDataString.GAMEDATA_FORVERDATA_GOLD, nGold, true, true);
        }
    }

    /// <summary>
    /// Ignores a hero whose PlayerID is already listed, so the list holds at most one record per
    /// PlayerID. A repeat call neither replaces the stored record nor saves.
    /// </summary>
    public void AddUnlockHero(UnLockheroData data, bool save = true)
    {
        bool bExist = false;
        foreach (UnLockheroData unlock in UnLockHeros)
        {
            if (unlock.PlayerID == data.PlayerID)
            {
                bExist = true;
                break;
            }
        }

        if (!bExist)
        {
            UnLockHeros.Add(data);

            if (save)
            {
                // Rebuilds the index from every entry. For example, entries whose gameDataStr
                // values are A and B are saved as "A$B$".
                string strSave = string.Empty;
                foreach (UnLockheroData unlockdata in UnLockHeros)
                {
                    strSave += unlockdata.gameDataStr;
                    strSave += "$";
                }

                GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO, strSave);
            }
        }
    }

    /// <summary>
    /// "Locked" here means "absent from the list". The method returns false as soon as an entry has
    /// this PlayerID, and true when the list is empty.
    /// </summary>
    public bool IsHeroLocked(int nPlayerID)
    {
        foreach (UnLockheroData data in UnLockHeros)
        {
            if (data.PlayerID == nPlayerID)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the stored instance, so changes made through it affect the list entry. Returns null
    /// if no entry matches.
    /// </summary>
    public UnLockheroData GetUnlockHeroData(int nPlayerID)
    {
        foreach (UnLockheroData data in UnLockHeros)
        {
            if (data.PlayerID == nPlayerID)
                return data;
        }
        return null;
    }

    /// <summary>
    /// Exposes the live list. Adding through it skips the PlayerID check and the save that
    /// AddUnlockHero performs.
    /// </summary>
    public List<UnLockheroData> UnlockHeroList
    {
        get
        {
            return UnLockHeros;
        }
    }

    public List<MissionData> MissionList
    {
        get
        {
            return missionList;
        }
    }

    /// <summary>
    /// Duplicate detection uses List.Contains, which relies on MissionData equality rather than
    /// comparing IDs as the hero and achievement lists do.
    /// </summary>
    public void AddMission(MissionData info, bool save = true)
    {
        if (!missionList.Contains(info))
        {
            missionList.Add(info);
            if (save)
            {
                SaveMission();
            }
        }
    }

    /// <summary>
    /// Finds the entry by gameDataStr, so the argument can be a different instance from the one
    /// held in the list.
    /// </summary>
    public void RemoveMission(MissionData info, bool save = true)
    {
        bool bHad = false;
        MissionData had = null;
        foreach (MissionData data in missionList)
        {
            if (data.gameDataStr == info.gameDataStr)
            {
                bHad = true;
                had = data;
                // The matched entry receives the argument's IsGetAward and Process just before it
                // leaves the list.
                data.IsGetAward = info.IsGetAward;
                data.Process = info.Process;
                break;
            }
        }
        // If no entry matched, nothing is removed, deleted or saved.
        if (bHad)
        {
            // Removes the matched list instance, while deleteKey is called on the argument. The
            // two coincide only when the caller passed the stored instance itself.
            missionList.Remove(had);
            info.deleteKey();
            if (save)
                SaveMission();
        }
    }

    /// <summary>
    /// Runs deleteKey on every entry before clearing, so each mission's own stored data is dropped
    /// along with the list. With save true, the index is rewritten as an empty string.
    /// </summary>
    public void ClearMission(bool save = true)
    {
        for (int i = 0; i < missionList.Count; i++)
            missionList[i].deleteKey();
        missionList.Clear();
        if (save)
            SaveMission();
    }

    /// <summary>
    /// Writes the full index under the bare MISSION key; an empty list writes string.Empty.
    /// </summary>
    public void SaveMission()
    {
        string value = string.Empty;
        foreach (MissionData data in missionList)
        {
            value += data.gameDataStr;
            value += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_MISSION, value);
    }

    public List<AchieveData> AchieveList
    {
        get
        {
            return achieveList;
        }
    }

    /// <summary>
    /// Works as an upsert by AchieveID. An existing entry takes the argument's IsGetAward and
    /// Process and the argument is not kept; only an unseen ID is appended.
    /// </summary>
    public void AddUnlockAchieve(AchieveData info, bool save = true)
    {
        bool bHad = false;
        foreach (AchieveData data in achieveList)
        {
            if (data.AchieveID == info.AchieveID)
            {
                bHad = true;
                data.IsGetAward = info.IsGetAward;
                data.Process = info.Process;
                break;
            }
        }
        // The index is rewritten only when a new achievement is appended; updating an existing
        // entry leaves the index untouched.
        if (!bHad)
        {
            achieveList.Add(info);
            if (save)
            {
                string part = string.Empty;
                foreach (AchieveData data in achieveList)
                {
                    part += data.gameDataStr;
                    part += "$";
                }
                GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_ACHIEVE, part);
            }
        }
    }

    /// <summary>
    /// Has no duplicate check, so adding the same record twice lists it twice and writes it twice
    /// into the index.
    /// </summary>
    public void AddTarotData(TarotData data, bool save = true)
    {
        tarotList.Add(data);
        if (save)
            SaveTarot();
    }
    private void SaveTarot()
    {
        string tarotStr = string.Empty;
        foreach (TarotData data in tarotList)
        {
            tarotStr += data.gameDataStr;
            tarotStr += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_TAROT, tarotStr);
    }
    /// <summary>
    /// Always saves afterwards, unlike ClearMission and ClearLottery, which take a flag. Each
    /// entry's deleteKey runs before the list is emptied.
    /// </summary>
    public void ClearTarotData()
    {
        for (int i = 0, max = tarotList.Count; i < max; i++)
            tarotList[i].deleteKey();

        tarotList.Clear();
        SaveTarot();
    }
    public List<TarotData> TarotData
    {
        get
        {
            return tarotList;
        }
    }

    /// <summary>
    /// Reads the LAST_SIGN_DAY key into byLastSignDay; this value is separate from SignInDay and
    /// HasSignIn below.
    /// </summary>
    public byte SignDay
    {
        get
        {
            byLastSignDay = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY, true);
            return byLastSignDay;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY, value, true);
            byLastSignDay = value;
        }
    }

    /// <summary>
    /// Pos is the uniqueness key: an item for a Pos that is already taken is silently ignored, so
    /// replacing the item in a slot requires RemoveDepot first.
    /// </summary>
    public void AddDepot(ItemData data, bool bSave = true)
    {
        for (int i = 0, max = depotList.Count; i < max; i++)
        {
            if (data.Pos == depotList[i].Pos)
                return;
        }
        depotList.Add(data);
        if (bSave)
            SaveDepot();
    }
    /// <summary>
    /// Removes the first item at pos and saves at once, with no flag to defer the save; an unknown
    /// pos does nothing.
    /// </summary>
    public void RemoveDepot(int pos)
    {
        for (int i = 0, max = depotList.Count; i < max; i++)
        {
            if (depotList[i].Pos == pos)
            {
                // The break right after removal is required: max was fixed before the loop, so
                // continuing past the removal would index beyond the shortened list.
                depotList.Remove(depotList[i]);
                SaveDepot();
                break;
            }
        }
    }
    /// <summary>
    /// Rewrites the whole depot index under the bare DEPOT key.
    /// </summary>
    public void SaveDepot()
    {
        string strSave = string.Empty;
        foreach (ItemData data in depotList)
        {
            strSave += data.gameDataStr;
            strSave += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_DEPOT, strSave);
    }

    /// <summary>
    /// Linear scan by Pos. Returns the live item or null.
    /// </summary>
    public ItemData GetDepotItem(int pos)
    {
        for (int i = 0, max = depotList.Count; i < max; i++)
        {
            if (depotList[i].Pos == pos)
            {
                return depotList[i];
            }
        }
        return null;
    }

    public List<ItemData> DepotList
    {
        get
        {
            return depotList;
        }
    }

    /// <summary>
    /// Same Pos-keyed rules as AddDepot, but bSave has no default and must always be passed.
    /// </summary>
    public void AddMapTrusteeship(ItemData data, bool bSave)
    {
        for (int i = 0, max = mapTrusteeshipList.Count; i < max; i++)
        {
            if (data.Pos == mapTrusteeshipList[i].Pos)
            {
                return;
            }
        }
        mapTrusteeshipList.Add(data);
        if (bSave)
        {
            SaveMapTrusteeship();
        }
    }

    /// <summary>
    /// Same as RemoveDepot: removes the first match and saves immediately.
    /// </summary>
    public void RemoveMapTrusteeship(int pos)
    {
        for (int i = 0, max = mapTrusteeshipList.Count; i < max; i++)
        {
            if (mapTrusteeshipList[i].Pos == pos)
            {
                // The break that follows is needed for the same reason as in RemoveDepot, since
                // max was captured before the loop.
                mapTrusteeshipList.Remove(mapTrusteeshipList[i]);
                SaveMapTrusteeship();
                break;
            }
        }
    }
    /// <summary>
    /// Rewrites the whole index under the bare MAPTRUSTEESHIP key.
    /// </summary>
    public void SaveMapTrusteeship()
    {
        string strSave = string.Empty;
        foreach (ItemData data in mapTrusteeshipList)
        {
            strSave += data.gameDataStr;
            strSave += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_MAPTRUSTEESHIP, strSave);
    }

    public ItemData GetMapTrusteeshipItem(int pos)
    {
        for (int i = 0, max = mapTrusteeshipList.Count; i < max; i++)
        {
            if (mapTrusteeshipList[i].Pos == pos)
            {
                return mapTrusteeshipList[i];
            }
        }
        return null;
    }

    public List<ItemData> MapTrusteeshipList
    {
        get
        {
            return mapTrusteeshipList;
        }
    }

    /// <summary>
    /// Has no ChallengeID check. GetBattleData, SetChallengeSuccess and UpdateWave look the ID up
    /// first, so they add at most one record per ID, but a direct call can add a duplicate, and
    /// every lookup here then finds the earliest one.
    /// </summary>
    public void AddBattleData(BattleData data, bool save = true)
    {
        battleDataList.Add(data);

        if (save)
        {
            string strSave = string.Empty;
            foreach (BattleData data1 in battleDataList)
            {
                strSave += data1.gameDataStr;
                strSave += "$";
            }

            GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA, strSave);
        }
    }

    public List<BattleData> BattleDataList
    {
        get
        {
            return battleDataList;
        }
    }

    /// <summary>
    /// Never returns null: a missing challenge is created, added and saved, so even read-only
    /// callers make the list grow.
    /// </summary>
    public BattleData GetBattleData(int nChallengeID)
    {
        foreach (BattleData data in battleDataList)
        {
            if (data.ChallengeID == nChallengeID)
            {
                return data;
            }
        }

        // The new record's key is derived through AvatarDataManager from the singleton's
        // ForverData.gameDataStr and the BattleData type, not from this instance's own
        // gameDataStr.
        BattleData info = new BattleData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().ForverData.gameDataStr, eGameDataType.BattleData));
        info.ChallengeID = nChallengeID;
        info.Wave = 0;
        // First starts at 1; only SetChallengeSuccess sets it to 0.
        info.First = 1;
        ChallengeContent config = HolderManager.m_ChallengeHolder.GetStaticInfo(nChallengeID);
        // With a table entry, UnlockType 0 makes the record start unlocked and any other type
        // makes it start locked. With no entry, Lock keeps the BattleData default.
        if (config != null)
        {
            if (config.UnlockType == 0)
            {
                info.Lock = 0;
            }
            else
            {
                info.Lock = 1;
            }
        }

        // Added with the default save, so the battle index is rewritten before the record is
        // returned.
        AddBattleData(info);

        return info;
    }

    /// <summary>
    /// Pure lookup: unlike GetBattleData, it never creates a record.
    /// </summary>
    public bool IsContainChallengeID(int nChallengeID)
    {
        foreach (BattleData data in battleDataList)
        {
            if (data.ChallengeID == nChallengeID)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A challenge with no record reports unlocked, whereas GetBattleData would create it locked
    /// when its UnlockType is nonzero. A caller that needs the table default must go through
    /// GetBattleData.
    /// </summary>
    public bool IsLocked(int nChallengeID)
    {
        foreach (BattleData data in battleDataList)
        {
            if (data.ChallengeID == nChallengeID)
            {
                return data.Lock != 0;
            }
        }

        return false;
    }

    /// <summary>
    /// Marks a challenge as cleared, then unlocks every table entry that names it as its unlock
    /// prerequisite.
    /// </summary>
    public void SetChallengeSuccess(int nChallenge)
    {
        bool bHave = false;
        foreach (BattleData data in battleDataList)
        {
            if (data.ChallengeID == nChallenge)
            {
                // A success resets Wave to 0 as well as clearing First.
                data.First = 0;
                data.Wave = 0;
                bHave = true;
                break;
            }
        }
        if (!bHave)
        {
            // A success for an unseen challenge creates the record directly as cleared. No config
            // lookup happens here, so its Lock stays at the BattleData default.
            BattleData info = new BattleData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().ForverData.gameDataStr, eGameDataType.BattleData));
            info.ChallengeID = nChallenge;
            info.First = 0;
            info.Wave = 0;
            AddBattleData(info);
        }


        // Scans the whole challenge table. For example, finishing challenge 5 unlocks each entry
        // with UnlockType 1 and UnlockArgs 5, creating that entry's record through GetBattleData
        // first if none exists.
        Dictionary<int, ChallengeContent> dictChallenge = HolderManager.m_ChallengeHolder.GetDict();
        foreach (KeyValuePair<int, ChallengeContent> kvp in dictChallenge)
        {
            if (kvp.Value.UnlockType == 1 && kvp.Value.UnlockArgs == nChallenge)
            {
                BattleData data = GetBattleData(kvp.Key);
                // GetBattleData returns either the found record or a new one, so this check always
                // passes.
                if (data != null)
                {
                    // For a newly created record, this Lock change comes after GetBattleData has
                    // already saved the index.
                    data.Lock = 0;
                }
            }
        }
    }

    /// <summary>
    /// Stores wave progress for a challenge. An unseen challenge gets a new record with First set
    /// to 1; unlike in GetBattleData, Lock is not taken from the table.
    /// </summary>
    public void UpdateWave(int nChallengeID, int wave)
    {
        bool bHave = false;
        foreach (BattleData data in battleDataList)
        {
            if (data.ChallengeID == nChallengeID)
            {
                data.Wave = wave;
                bHave = true;
                break;
            }
        }
        if (!bHave)
        {
            BattleData info = new BattleData(AvatarDataManager.GetGameDataString(AvatarDataManager.GetInst().ForverData.gameDataStr, eGameDataType.BattleData));
            info.ChallengeID = nChallengeID;
            info.First = 1;
            info.Wave = wave;
            AddBattleData(info);
        }
    }

    /// <summary>
    /// This is the prefixed-key pattern most scalar properties below share. The key is gameDataStr
    /// plus a constant, the getter reads storage on each call, and the setter writes storage before
    /// updating the field, so instances with different gameDataStr values keep separate values.
    /// </summary>
    public int TowerFloor
    {
        get
        {
            nTowerFloor = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_FLOOR, true);
            return nTowerFloor;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_FLOOR, value, true);
            nTowerFloor = value;
        }
    }

    public int ProtectHpLevel
    {
        get
        {
            nProtectHpLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HP, true);
            return nProtectHpLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HP, value, true);
            nProtectHpLevel = value;
        }
    }

    public int ProtectDefenceLevel
    {
        get
        {
            nProtectDefenceLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_DEFENCE, true);
            return nProtectDefenceLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_DEFENCE, value, true);
            nProtectDefenceLevel = value;
        }
    }

    public int ProtectHpRateLevel
    {
        get
        {
            nProtectHpRateLevel = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HPRATE, true);
            return nProtectHpRateLevel;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HPRATE, value, true);
            nProtectHpRateLevel = value;
        }
    }

    public int LastChooseHero
    {
        get
        {
            nLastChooseHero = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LASTCHOOSEHERO, true);
            return nLastChooseHero;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LASTCHOOSEHERO, value, true);
            nLastChooseHero = value;
        }
    }

    /// <summary>
    /// Byte-backed properties such as this one hold only 0 to 255.
    /// </summary>
    public byte DepotPage
    {
        get
        {
            byDepotPage = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_DEPOT_PAGE, true);
            return byDepotPage;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_DEPOT_PAGE, value, true);
            byDepotPage = value;
        }
    }

    /// <summary>
    /// Stored under the prefixed LOTTERY_MONEY key; it is a separate value from the LotteryList
    /// items.
    /// </summary>
    public int LotteryMoney
    {
        get
        {
            nLotteryMoney = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LOTTERY_MONEY, true);
            return nLotteryMoney;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LOTTERY_MONEY, value, true);
            nLotteryMoney = value;
        }
    }
    /// <summary>
    /// Appends without a duplicate check, like AddTarotData. Here bSave has no default.
    /// </summary>
    public void AddLotteryData(ItemData data, bool bSave)
    {
        lotteryList.Add(data);

        if (bSave)
            SaveLottery();
    }
    /// <summary>
    /// Rewrites the whole index under the bare LOTTERY_LIST key.
    /// </summary>
    public void SaveLottery()
    {
        string strSave = string.Empty;
        foreach (ItemData data in lotteryList)
        {
            strSave += data.gameDataStr;
            strSave += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_LOTTERY_LIST, strSave);
    }
    public List<ItemData> LotteryList
    {
        get
        {
            return lotteryList;
        }
    }

    /// <summary>
    /// Each entry's deleteKey runs before the list is cleared. With bSave false, the stored index
    /// still lists the removed entries until SaveLottery is called.
    /// </summary>
    public void ClearLottery(bool bSave)
    {
        for (int i = 0; i < lotteryList.Count; i++)
            lotteryList[i].deleteKey();

        lotteryList.Clear();
        if (bSave)
            SaveLottery();
    }

    public int TowerNum
    {
        get
        {
            nTowerNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_NUM, true);
            return nTowerNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_NUM, value, true);
            nTowerNum = value;
        }
    }
    /// <summary>
    /// Kept under its own TOWER_BUY_NUM key, separate from TowerNum; nothing here links the two
    /// values.
    /// </summary>
    public int TowerBuyNum
    {
        get
        {
            nTowerBuyNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_BUY_NUM, true);
            return nTowerBuyNum;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_BUY_NUM, value, true);
            nTowerBuyNum = value;
        }
    }
    public int ForverFloor
    {
        get
        {
            nForverFloor = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FLOOR, true);
            return nForverFloor;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FLOOR, value, true);
            nForverFloor = value;
        }
    }
    public byte AutoSkill
    {
        get
        {
            byAutoSkill = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL, true);
            return byAutoSkill;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL, value, true);
            byAutoSkill = value;
        }
    }

    public byte FirstRecharge
    {
        get
        {
            byFirstRecharge = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE, true);
            return byFirstRecharge;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE, value, true);
            byFirstRecharge = value;
        }
    }

    public int ExtraDropRate
    {
        get
        {
            nExtraDropRate = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE, true);
            return nExtraDropRate;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE, value, true);
            nExtraDropRate = value;
        }
    }

    /// <summary>
    /// Backed by the FORVER_TOTAL_PLAY key. TotalPayState uses the matching _STATE key.
    /// </summary>
    public int TotalPay
    {
        get
        {
            nTotalPay = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY, true);
            return nTotalPay;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY, value, true);
            nTotalPay = value;
        }
    }
    public byte TotalPayState
    {
        get
        {
            byTotalPlayState = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE, true);
            return byTotalPlayState;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE, value, true);
            byTotalPlayState = value;
        }
    }

    public int SponsorID
    {
        get
        {
            m_sponsorID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SPONSOR_ID, true);
            return m_sponsorID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SPONSOR_ID, value, true);
            m_sponsorID = value;
        }
    }

    public byte SignInDay
    {
        get
        {
            bySignInDay = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY, true);
            return bySignInDay;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY, value, true);
            bySignInDay = value;
        }
    }

    public byte HasSignIn
    {
        get
        {
            byHasSignIn = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN, true);
            return byHasSignIn;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN, value, true);
            byHasSignIn = value;
        }
    }

    /// <summary>
    /// Allows one egg per HomeNpcID. HasGetEgg is checked first, so a repeat call returns before
    /// anything is added or saved.
    /// </summary>
    public void AddEgg(EggData data, bool save = true)
    {
        if (HasGetEgg(data.HomeNpcID))
        {
            return;
        }

        eggData.Add(data);

        if (save)
        {
            SaveEgg();
        }
    }

    public List<EggData> EggList
    {
        get
        {
            return eggData;
        }
    }

    /// <summary>
    /// Rewrites the whole index under the bare EGG_EGG_LIST key.
    /// </summary>
    private void SaveEgg()
    {
        string strSave = string.Empty;
        foreach (EggData data in eggData)
        {
            strSave += data.gameDataStr;
            strSave += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_EGG_EGG_LIST, strSave);
    }

    /// <summary>
    /// Linear scan by HomeNpcID; returns false for an empty list.
    /// </summary>
    public bool HasGetEgg(int homeNpcID)
    {
        for (int i = 0; i < eggData.Count; i++)
        {
            if (eggData[i].HomeNpcID == homeNpcID)
            {
                return true;
            }
        }

        return false;
    }

    public byte ResetForver
    {
        get
        {
            byResetForver = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESET_FORVER, true);
            return byResetForver;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESET_FORVER, value, true);
            byResetForver = value;
        }
    }

    public int ForverDifficulty
    {
        get
        {
            nForverDifficulty = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY, true);
            return nForverDifficulty;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY, value, true);
            nForverDifficulty = value;
        }
    }

    /// <summary>
    /// Stored under the FORVER_DIFFICULTY_AWARD key, which is distinct from ForverDifficulty's key.
    /// </summary>
    public int CurrForverAwardID
    {
        get
        {
            m_currForverAwardID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY_AWARD, true);
            return m_currForverAwardID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY_AWARD, value, true);
            m_currForverAwardID = value;
        }
    }

    public byte MissionNum
    {
        get
        {
            byMissionNum = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_NUM, true);
            return byMissionNum;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_NUM, value, true);
            byMissionNum = value;
        }
    }

    public int FirstLogined
    {
        get
        {
            m_firstLogined = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIRST_LOGIN, true);
            return m_firstLogined;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIRST_LOGIN, value, true);
            m_firstLogined = value;
        }
    }

    /// <summary>
    /// The four Left...Time setters pass an extra true to SaveIntData, as Gold's setter does. Their
    /// getters read with the same single flag as the other prefixed ints.
    /// </summary>
    public int LeftTarotTime
    {
        get
        {
            m_leftTarotTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TAROT_TIME, true);
            return m_leftTarotTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TAROT_TIME, value, true, true);
            m_leftTarotTime = value;
        }
    }

    public int LeftLotteryTime
    {
        get
        {
            m_leftLotteryTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME, true);
            return m_leftLotteryTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME, value, true, true);
            m_leftLotteryTime = value;
        }
    }

    public int LeftTowerTime
    {
        get
        {
            m_leftTowerTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TOWER_TIME, true);
            return m_leftTowerTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TOWER_TIME, value, true, true);
            m_leftTowerTime = value;
        }
    }

    public int LeftForverTime
    {
        get
        {
            m_leftForverTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_FORVER_TIME, true);
            return m_leftForverTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_FORVER_TIME, value, true, true);
            m_leftForverTime = value;
        }
    }

    /// <summary>
    /// Keeps IDs unique with Contains; an ID already present is neither added again nor saved.
    /// </summary>
    public void AddGift(int id, bool save = true)
    {
        if (!m_cdkList.Contains(id))
        {
            m_cdkList.Add(id);

            if (save)
            {
                SaveGiftList();
            }
        }
    }

    /// <summary>
    /// For example, IDs 12 and 40 are saved as "12$40$" under the bare GIFT_LIST key.
    /// </summary>
    private void SaveGiftList()
    {
        string strSave = string.Empty;
        foreach (int data in m_cdkList)
        {
            strSave += data.ToString();
            strSave += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_GIFT_LIST, strSave);
    }

    public List<int> CDKList
    {
        get
        {
            return m_cdkList;
        }
    }

    public byte BuyGift
    {
        get
        {
            m_bBuyGift = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BUY_GIFT, true);
            return m_bBuyGift;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BUY_GIFT, value, true);
            m_bBuyGift = value;
        }
    }

    public byte IsGuideFished
    {
        get
        {
            m_bGuideFinished = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_GUIDE, true);
            return m_bGuideFinished;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_GUIDE, value, true);
            m_bGuideFinished = value;
        }
    }

    public byte IsWhiteAccount
    {
        get
        {
            m_byWhiteAccount = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_WHITE_ACCOUNT, true);
            return m_byWhiteAccount;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_WHITE_ACCOUNT, value, true);
            m_byWhiteAccount = value;
        }
    }

    /// <summary>
    /// The RedDiamond getter also writes this value, so reading RedDiamond can change what this
    /// property returns.
    /// </summary>
    public byte IsAccountLocked
    {
        get
        {
            m_byAccountLocked = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACCOUNT_LOCKED, true);
            return m_byAccountLocked;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACCOUNT_LOCKED, value, true);
            m_byAccountLocked = value;
        }
    }

    /// <summary>
    /// Bare key, read fresh on each get. Returns whatever GetStringData yields, with no "0"
    /// fallback like the Cost properties have.
    /// </summary>
    public string LastNetTime
    {
        get
        {
            m_lastNetTime = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_NET_TIME);
            return m_lastNetTime;
        }
        set
        {
            m_lastNetTime = value;
            GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_NET_TIME, value);
        }
    }

    //计时器上次保存时的网络时间(ticks)
    public string LastTimerTime
    {
        // Same bare-key, read-every-time pattern as LastNetTime, under the TIMER_TIME key.
        get
        {
            m_lastTimerTime = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_TIMER_TIME);
            return m_lastTimerTime;
        }
        set
        {
            m_lastTimerTime = value;
            GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_TIMER_TIME, value);
        }
    }

    /// <summary>
    /// The getter caps the stored count at CDNData.MaxAdvertisingNum without writing the capped
    /// value back. For example, a stored 8 with a maximum of 5 reads as 5 while storage keeps 8.
    /// </summary>
    public int LeftAdvertisingNum
    {
        get
        {
            m_advertisingNum = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_NUM, true);

            if (m_advertisingNum > CDNData.MaxAdvertisingNum)
            {
                m_advertisingNum = CDNData.MaxAdvertisingNum;
            }

            return m_advertisingNum;
        }
        set
        {
            // The setter stores any value, including one above the cap; only reads are clamped.
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_NUM, value, true);
            m_advertisingNum = value;
        }
    }

    public int LeftAdvertisingTime
    {
        get
        {
            m_leftAdvertisingTime = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_TIME, true);
            return m_leftAdvertisingTime;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_TIME, value, true);
            m_leftAdvertisingTime = value;
        }
    }

    public int TotalAdvertisingSponsor
    {
        get
        {
            m_totalAdvertisingSponsor = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR, true);
            return m_totalAdvertisingSponsor;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR, value, true);
            m_totalAdvertisingSponsor = value;
        }
    }

    /// <summary>
    /// Same value-unique rule as AddGift, applied to a separate list and key.
    /// </summary>
    public void AddGiftShop(int id, bool save = true)
    {
        if (!m_giftShopList.Contains(id))
        {
            m_giftShopList.Add(id);

            if (save)
            {
                SaveGiftShopList();
            }
        }
    }

    /// <summary>
    /// Serializes the IDs with ToString and "$", under the bare GIFT_SHOP_LIST key.
    /// </summary>
    private void SaveGiftShopList()
    {
        string strSave = string.Empty;
        foreach (int data in m_giftShopList)
        {
            strSave += data.ToString();
            strSave += "$";
        }
        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_GIFT_SHOP_LIST, strSave);
    }

    public List<int> GiftShopList
    {
        get
        {
            return m_giftShopList;
        }
    }

    public byte ExtraOfflineAward
    {
        get
        {
            m_byExtraOfflineAward = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EXTRA_OFFLINE_AWARD, true);
            return m_byExtraOfflineAward;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EXTRA_OFFLINE_AWARD, value, true);
            m_byExtraOfflineAward = value;
        }
    }

    /// <summary>
    /// The offline time strings use prefixed keys. GetStringData's result is returned as is, so a
    /// value never set comes back as whatever storage yields for a missing key.
    /// </summary>
    public string StartOfflineTime
    {
        get
        {
            m_startOfflineTime = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_START_OFFLINE_TIME);
            return m_startOfflineTime;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_START_OFFLINE_TIME, value);
            m_startOfflineTime = value;
        }
    }

    public string LastOfflineAwardTime
    {
        get
        {
            m_lastOfflineAwardTime = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LAST_AWARD_TIME);
            return m_lastOfflineAwardTime;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LAST_AWARD_TIME, value);
            m_lastOfflineAwardTime = value;
        }
    }

    /// <summary>
    /// Integer under the prefixed OFFLINE_PLAYERID key, read fresh on each get like the other
    /// prefixed ints.
    /// </summary>
    public int OfflinePlayerID
    {
        get
        {
            m_nOfflinePlayerID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_OFFLINE_PLAYERID, true);
            return m_nOfflinePlayerID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_OFFLINE_PLAYERID, value, true);
            m_nOfflinePlayerID = value;
        }
    }

    /// <summary>
    /// The cloud properties below all follow the prefixed string pattern: the setter writes storage
    /// first, then the field.
    /// </summary>
    public string CloundAccount
    {
        get
        {
            m_cloundAccount = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_ACCOUNT);
            return m_cloundAccount;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_ACCOUNT, value);
            m_cloundAccount = value;
        }
    }

    public string CloundPassword
    {
        get
        {
            m_cloundPassword = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_PASSWORD);
            return m_cloundPassword;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_PASSWORD, value);
            m_cloundPassword = value;
        }
    }

    public string CloundUUID
    {
        get
        {
            m_cloundUUID = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_UUID);
            return m_cloundUUID;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_UUID, value);
            m_cloundUUID = value;
        }
    }

    public string CloundUploadUUID
    {
        get
        {
            m_cloundUpLoadUUID = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_UPLOAD_UUID);
            return m_cloundUpLoadUUID;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_UPLOAD_UUID, value);
            m_cloundUpLoadUUID = value;
        }
    }

    public string LastUploadTime
    {
        get
        {
            m_lastUpTime = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_LAST_UP_TIME);
            return m_lastUpTime;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_LAST_UP_TIME, value);
            m_lastUpTime = value;
        }
    }

    public string LastDownTime
    {
        get
        {
            m_lastDownTime = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_LAST_DOWN_TIME);
            return m_lastDownTime;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_LAST_DOWN_TIME, value);
            m_lastDownTime = value;
        }
    }

    /// <summary>
    /// Null is ignored. Otherwise entries are unique by TimeGiftID, and a repeat ID leaves the
    /// stored instance in place without saving.
    /// </summary>
    public void AddTimeGift(TimeGiftData data, bool save)
    {
        if (data == null)
        {
            return;
        }

        bool bFound = false;
        for (int i = 0; i < m_timeGiftList.Count; ++i)
        {
            if (m_timeGiftList[i].TimeGiftID == data.TimeGiftID)
            {
                bFound = true;
                break;
            }
        }

        if (!bFound)
        {
            m_timeGiftList.Add(data);

            if (save)
            {
                SaveTimeGift();
            }
        }
    }

    /// <summary>
    /// Matches by TimeGiftID, so any instance carrying the ID removes the stored one. RemoveAt is
    /// followed by an immediate save and a break.
    /// </summary>
    public void RemoveTimeGift(TimeGiftData data)
    {
        if (data == null)
        {
            return;
        }

        for (int i = 0; i < m_timeGiftList.Count; ++i)
        {
            if (m_timeGiftList[i].TimeGiftID == data.TimeGiftID)
            {
                m_timeGiftList.RemoveAt(i);
                SaveTimeGift();
                break;
            }
        }
    }

    /// <summary>
    /// Returns the live entry or null.
    /// </summary>
    public TimeGiftData GetTimeGiftData(int timeGiftID)
    {
        for (int i = 0; i < m_timeGiftList.Count; ++i)
        {
            if (m_timeGiftList[i].TimeGiftID == timeGiftID)
            {
                return m_timeGiftList[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Returns true when some other listed gift, one with a different TimeGiftID, has a table entry
    /// whose first Buff matches the first Buff of timeGiftID's entry. Gifts with the same ID, or
    /// missing from the table on either side, are skipped.
    /// </summary>
    public bool IsExistSameTimeGift(int timeGiftID)
    {
        for (int i = 0; i < m_timeGiftList.Count; ++i)
        {
            if (m_timeGiftList[i].TimeGiftID != timeGiftID)
            {
                // The candidate's table entry is looked up again on every iteration of the loop.
                TimeGiftContent csvData1 = HolderManager.m_TimeGiftHolder.GetStaticInfo(timeGiftID);
                TimeGiftContent csvData2 = HolderManager.m_TimeGiftHolder.GetStaticInfo(m_timeGiftList[i].TimeGiftID);
                if (csvData1 != null && csvData2 != null)
                {
                    // Only element 0 of each Buff list is compared.
                    if (csvData1.Buff[0] == csvData2.Buff[0])
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    public List<TimeGiftData> TimeGiftList
    {
        get
        {
            return m_timeGiftList;
        }
    }

    /// <summary>
    /// Rewrites the whole time-gift index under the bare TIMEGIFT key.
    /// </summary>
    private void SaveTimeGift()
    {
        string strSave = string.Empty;

        for (int i = 0; i < m_timeGiftList.Count; ++i)
        {
            strSave += m_timeGiftList[i].gameDataStr;
            strSave += "$";
        }

        GameDataManager.SaveData(GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT, strSave);
    }

    /// <summary>
    /// A missing or empty stored value reads as "0" but is not written back, so storage stays empty
    /// until a set.
    /// </summary>
    public string CostGold
    {
        get
        {
            m_costGold = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_GOLD);
            if (string.IsNullOrEmpty(m_costGold))
            {
                m_costGold = "0";
            }
            return m_costGold;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_GOLD, value);
            m_costGold = value;
        }
    }

    public string CostDiamond
    {
        get
        {
            m_costDiamond = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_DIAMOND);
            if (string.IsNullOrEmpty(m_costDiamond))
            {
                m_costDiamond = "0";
            }
            return m_costDiamond;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_DIAMOND, value);
            m_costDiamond = value;
        }
    }

    public string CostRedDiamond
    {
        get
        {
            m_costRedDiamond = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_REDDIAMOND);
            if (string.IsNullOrEmpty(m_costRedDiamond))
            {
                m_costRedDiamond = "0";
            }
            return m_costRedDiamond;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_REDDIAMOND, value);
            m_costRedDiamond = value;
        }
    }

    /// <summary>
    /// Stored under the SNOW_FRIENDSHIP key, prefixed like the other ints.
    /// </summary>
    public int Friendship
    {
        get
        {
            m_friendship = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SNOW_FRIENDSHIP, true);
            return m_friendship;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SNOW_FRIENDSHIP, value, true);
            m_friendship = value;
        }
    }

    public int TitleID
    {
        get
        {
            m_titleID = GameDataManager.GetIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TITLE_ID, true);
            return m_titleID;
        }
        set
        {
            GameDataManager.SaveIntData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TITLE_ID, value, true);
            m_titleID = value;
        }
    }

    /// <summary>
    /// Uses the same "0" default as the Cost properties. The setter passes an extra true to
    /// SaveData, which the other string setters here do not.
    /// </summary>
    public string LastSalaryTime
    {
        get
        {
            m_lastSalaryTime = GameDataManager.GetStringData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LAST_SALARY_TIME);
            if (string.IsNullOrEmpty(m_lastSalaryTime))
            {
                m_lastSalaryTime = "0";
            }
            return m_lastSalaryTime;
        }
        set
        {
            GameDataManager.SaveData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LAST_SALARY_TIME, value, true);
            m_lastSalaryTime = value;
        }
    }

    public byte IsExistCityMaster
    {
        get
        {
            m_isExistCityMaster = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EXIST_MASTER, true);
            return m_isExistCityMaster;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EXIST_MASTER, value, true);
            m_isExistCityMaster = value;
        }
    }

    public byte IsRestoreDifficulty
    {
        get
        {
            m_byRestoreDifficulty = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESTORE_DIFFICULTY, true);
            return m_byRestoreDifficulty;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESTORE_DIFFICULTY, value, true);
            m_byRestoreDifficulty = value;
        }
    }

    public byte IsFiveStart
    {
        get
        {
            m_byFiveStar = GameDataManager.GetByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIVE_STAR, true);
            return m_byFiveStar;
        }
        set
        {
            GameDataManager.SaveByteData(gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIVE_STAR, value, true);
            m_byFiveStar = value;
        }
    }

    /// <summary>
    /// Appends upload entries in a fixed order. For each object list, AddUploadList adds the
    /// elements first and the list's index key follows. Each scalar key must be built exactly as
    /// its property builds it, bare or gameDataStr-prefixed, with the eUploadType matching the
    /// property's type.
    /// </summary>
    public override void UpLoad(ref List<UploadData> list)
    {
        // These first bare keys match the unprefixed properties: GameDataIndex, Key1, Key2 and the
        // device identifier.
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_INDEX, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_KEY1, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_KEY2, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.DEVICE_UNIQUEIDENTIFIER, eUploadType.TString);
        // Both halves of each diamond pair are listed, because the getters report 0 unless the
        // plain and encrypted values agree.
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_DIAMOND, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_RED_DIAMOND, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_RED_DIAMOND_ENCRYPT, eUploadType.TInt);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_GOLD, eUploadType.TInt);
        AddUploadList(ref list, UnLockHeros);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO, eUploadType.TString);
        AddUploadList(ref list, missionList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_MISSION, eUploadType.TString);
        AddUploadList(ref list, achieveList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_ACHIEVE, eUploadType.TString);
        AddUploadList(ref list, tarotList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_TAROT, eUploadType.TString);
        // The sign day is the first prefixed key in this sequence, matching how SignDay builds its
        // key.
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY, eUploadType.TByte);
        AddUploadList(ref list, depotList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_DEPOT, eUploadType.TString);
        AddUploadList(ref list, mapTrusteeshipList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_MAPTRUSTEESHIP, eUploadType.TString);
        AddUploadList(ref list, battleDataList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_FLOOR, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HP, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_DEFENCE, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_PROTECT_HPRATE, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LASTCHOOSEHERO, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_DEPOT_PAGE, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LOTTERY_MONEY, eUploadType.TInt);
        AddUploadList(ref list, lotteryList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_LOTTERY_LIST, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_NUM, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOWER_BUY_NUM, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FLOOR, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN, eUploadType.TByte);
        AddUploadList(ref list, eggData);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_EGG_EGG_LIST, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESET_FORVER, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_DIFFICULTY_AWARD, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_MISSION_NUM, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIRST_LOGIN, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TAROT_TIME, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_TOWER_TIME, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LEFT_FORVER_TIME, eUploadType.TInt);
        // The two integer ID lists are added only through their index strings, since their
        // elements are plain ints rather than keyed records.
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_GIFT_LIST, eUploadType.TString);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_GIFT_SHOP_LIST, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_BUY_GIFT, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_GUIDE, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_WHITE_ACCOUNT, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ACCOUNT_LOCKED, eUploadType.TByte);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_NET_TIME, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_NUM, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_ADVERTISING_TIME, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EXTRA_OFFLINE_AWARD, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_START_OFFLINE_TIME, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LAST_AWARD_TIME, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_OFFLINE_PLAYERID, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_ACCOUNT, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_PASSWORD, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_UUID, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_UPLOAD_UUID, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_LAST_UP_TIME, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_CLOUND_LAST_DOWN_TIME, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_SNOW_FRIENDSHIP, eUploadType.TInt);
        // Passes the TimeGiftList property rather than the field; both refer to the same list.
        AddUploadList(ref list, TimeGiftList);
        AddUploadData(ref list, GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_GOLD, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_DIAMOND, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_COST_REDDIAMOND, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_TITLE_ID, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_LAST_SALARY_TIME, eUploadType.TString);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_EXIST_MASTER, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FORVER_SPONSOR_ID, eUploadType.TInt);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_RESTORE_DIFFICULTY, eUploadType.TByte);
        AddUploadData(ref list, gameDataStr + GameDataString.GAMEDATA_FORVERDATA_FIVE_STAR, eUploadType.TByte);
    }
}
