/*
 * Holds the active hero's save record and the account-wide ForverData, and turns them into a
 * computed stat card that battle, shop and UI code read. InitNewPlayerData reads the unlock record
 * that LoadForverData fills, then either seeds a new hero record or reloads a saved one through
 * LoadAvatarData. Currency and experience changes go through AddGold, AddDiamond, AddRedDiamond
 * and AddExp, which refuse or clamp values, record spending and refresh whichever UI panels are
 * open. UpdateAvatarCard rebuilds m_currCharacterCard by layering level growth, equipment, skills,
 * tarot and rune effects, so stat-affecting changes call it afterwards. PayCallBack delivers
 * purchases by shop type, and SetCurrMapAttr prepares per-map modifiers and random space events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AvatarDataManager : SingletonObject<AvatarDataManager>
{
    /// <summary>
    /// Record of the currently selected hero, replaced wholesale each time InitNewPlayerData runs
    /// for a known hero and null before that, which is why UpdateAvatarCard returns early on null.
    /// </summary>
    private AvatarData m_avatarData; //游戏中存储的本地数据
    /// <summary>
    /// Replaced by a new card on every UpdateAvatarCard; the spend discounts in AddGold, AddDiamond
    /// and AddRedDiamond and the bonus in GetExtraLevel read whatever the last rebuild produced.
    /// </summary>
    private stCharacterCard m_currCharacterCard; //当前英雄名片
    /// <summary>
    /// Map modifier keys and values for the selected map, filled by SetCurrMapAttr; it stays null
    /// until the first accepted map, and later accepted maps clear and refill the same dictionary.
    /// </summary>
    public Dictionary<int, double> CurrPhypleMapData;
    /// <summary>
    /// Set by SetCurrMapAttr when any attribute key of the accepted map has a MapBuff entry whose
    /// AttrType is 101, and reset to false at the start of each accepted map.
    /// </summary>
    public bool CurrPhypleDoubleBoss;
    /// <summary>
    /// Rolled again on every accepted SetCurrMapAttr call; a rejected map item leaves the previous
    /// roll in place.
    /// </summary>
    public bool ExistSpaceCrack;
    /// <summary>
    /// Can only become true while ExistSpaceCrack is true, because SetCurrMapAttr rolls it only
    /// inside the crack branch and clears it otherwise.
    /// </summary>
    public bool ExistSpaceBusinessman;
    /// <summary>
    /// Built once at field initialisation under a single fixed key, so it is shared by every hero,
    /// unlike m_avatarData which is swapped per hero; LoadForverData refills its lists in place.
    /// </summary>
    private ForverData m_forverData = new ForverData(GameDataString.GAMEDATA_FORVERDATA_GAMEDATA_STR); //永久不变的部分 不删除

    /// <summary>
    /// Skill IDs collected by AddUnActiveSkill with no duplicates; ClearUnActiveSkill empties it.
    /// </summary>
    private List<int> m_tmpUnactiveSkillList = new List<int>(); 

    public AvatarDataManager()
    {
    }

    /// <summary>
    /// The setter replaces the hero record without rebuilding the stat card, so UpdateAvatarCard
    /// must be called afterwards if stats have to follow the new record.
    /// </summary>
    public AvatarData MyAvatarData
    {
        get { return m_avatarData; }
        set { m_avatarData = value; }
    }

    /// <summary>
    /// Read-only access to the shared account record; the instance itself is never replaced, only
    /// its contents change.
    /// </summary>
    public ForverData ForverData
    {
        get { return m_forverData; }
    }

    public stCharacterCard CurrCharacterCard
    {
        get { return m_currCharacterCard; }
    }

    public int CurrChallengeID
    {
        get;
        set;
    }

    public int CurrProtectMode
    {
        get;
        set;
    }

    /// <summary>
    /// Reset from ForverData.TowerFloor each time a saved hero is reloaded in InitNewPlayerData.
    /// </summary>
    public int CurrTowerLevel
    {
        get;
        set;
    }
    //当前选中的地图 !!!0表示传送门!!!
    public int CurrPhypleMapItemID
    {
        get;
        set;
    }

    /// <summary>
    /// Exposes the live list, so callers that modify it bypass the duplicate check and card rebuild
    /// in AddUnActiveSkill.
    /// </summary>
    public List<int> TmpUnactiveSkillList
    {
        get { return m_tmpUnactiveSkillList; }
    }

    /// <summary>
    /// A duplicate ID is ignored and triggers no rebuild; a new ID is appended and the stat card is
    /// rebuilt at once.
    /// </summary>
    public void AddUnActiveSkill(int skillID)
    {
        if (!m_tmpUnactiveSkillList.Contains(skillID))
        {
            m_tmpUnactiveSkillList.Add(skillID);
            UpdateAvatarCard();
        }
    }

    /// <summary>
    /// Only empties the list; unlike AddUnActiveSkill it does not call UpdateAvatarCard, so the
    /// card keeps its values until the next rebuild.
    /// </summary>
    public void ClearUnActiveSkill()
    {
        m_tmpUnactiveSkillList.Clear();
    }

    /// <summary>
    /// Makes nPlayerID the active hero: a hero flagged IsNewPlayer gets a fresh record seeded with
    /// starting skills, equipment, items and shops, while any other hero is rebuilt from its stored
    /// key and has oversized extra attributes trimmed. Both paths end with UpdateAvatarCard so the
    /// card matches the loaded record.
    /// </summary>
    public void InitNewPlayerData(int nPlayerID)
    {
        UnLockheroData unLockHeroData = this.ForverData.GetUnlockHeroData(nPlayerID);
        // Without an unlock record the method returns before touching m_avatarData, so the
        // previously active hero, if any, stays loaded and the card is not rebuilt.
        if (unLockHeroData == null)
        {
            return;
        }

        if (unLockHeroData.IsNewPlayer == 1) //new player
        {
            // GetGameDataString advances ForverData.GameDataIndex, so this key differs from every
            // key handed out before; it is stored on the unlock record in the next steps so the
            // reload branch can find this hero's entries again.
            string gameDataStr = GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.HeroData);
            m_avatarData = new AvatarData(gameDataStr);
            unLockHeroData.HeroGameDataString = gameDataStr; //保存字符串
            m_avatarData.PlayerID = nPlayerID;
            // Clearing the flag means a later call for the same hero takes the reload branch
            // instead of reseeding; the level is set to 1 on both the unlock record and the hero
            // record so they agree.
            unLockHeroData.IsNewPlayer = 0; //不再是新玩家
            unLockHeroData.HeroLevel = 1;
            m_avatarData.Level = 1;

            m_avatarData.MercenaryFightPos = 255;

            // FirstLogined belongs to the shared account record, so this block runs for the first
            // new hero only; later new heroes skip the tarot creation, timer setup, tower counts,
            // daily refreshes and starting gold.
            if (this.ForverData.FirstLogined == 0)
            {
                SingletonObject<TarotManager>.GetInst().CreateTarot(true);
                SingletonObject<LotteryManager>.GetInst().ClearLottery();
                SingletonObject<CTimerManager>.GetInst().SetTowerTime(28800);
                SingletonObject<CTimerManager>.GetInst().SetForverTime(21600);
                this.ForverData.TowerNum = 3;
                this.ForverData.TowerBuyNum = 0;
                // The advertising allowance starts at the current CDNData maximum rather than a
                // fixed count.
                this.ForverData.LeftAdvertisingNum = CDNData.MaxAdvertisingNum;

                SingletonObject<AvatarDataManager>.GetInst().ForverData.ResetForver = 0;
                SingletonObject<MissionManager>.GetInst().RefreshMissionEveryday();
                SingletonObject<LotteryManager>.GetInst().InitLotteryEveryday();

                // ShowHUD and autoExchange are both false, so the starting gold is added with no
                // award popup and is capped at the gold maximum without item exchange.
                AddGold(10000, false, false);

                // Set last, after every one-time step above has run.
                this.ForverData.FirstLogined = 1;
            }

            // The starting kit comes from the hero's static config; a player ID of 0 skips skills,
            // talent and born equipment but still receives the items and shop refreshes that
            // follow.
            PlayerContent aContent = HolderManager.m_PlayerHolder.GetStaticInfo(nPlayerID); //新手初始英雄技能
            if (nPlayerID != 0)
            {
                #region 主动技能
                List<int> skillIDs = aContent.SkillList;
                for (int i = 0, icount = skillIDs.Count; i < icount; i++)
                {
                    // Each skill gets its own storage key derived from the hero's key, so every
                    // iteration consumes one GameDataIndex value.
                    SkillData skillData = new SkillData(GetGameDataString(MyAvatarData.gameDataStr, eGameDataType.Skill));
                    skillData.SkillUpID = skillIDs[i];
                    skillData.Level = 0;
                    skillData.IsNewSkill = false;
                    // Pos follows the config order, so the first listed skill sits in slot 0, the
                    // second in slot 1, and so on.
                    skillData.Pos = i;
                    m_avatarData.AddSkill(skillData, true);
                }
                #endregion
                #region 天赋技能
                SkillData tianFuSkill = new SkillData(GetGameDataString(MyAvatarData.gameDataStr, eGameDataType.Skill));
                tianFuSkill.SkillUpID = aContent.Tianfu;
                tianFuSkill.Level = 1;
                tianFuSkill.IsNewSkill = false;
                // The talent is stored at Pos -1 with level 1, which keeps it apart from the
                // 0-based slots of the active skills above.
                tianFuSkill.Pos = -1;
                m_avatarData.AddSkill(tianFuSkill, true);
                #endregion
                #region 装备
                // A BornEquip of 0 means no starting equipment; otherwise one piece is created at
                // level 1 and equipped straight away.
                if (aContent.BornEquip != 0)
                {
                    ItemData bornEquip = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)EquipType.EQUIP_TYPE_FUWEN, aContent.BornEquip, 1, false, 0, null, true);
                    SingletonObject<ItemManager>.GetInst().DoEquip(bornEquip, (byte)EquipType.EQUIP_TYPE_FUWEN);
                }
                #endregion
            }

            // Two fixed starter items go to every new hero, including player ID 0.
            SingletonObject<ItemManager>.GetInst().AddItem(48000007, 1);
            SingletonObject<ItemManager>.GetInst().AddItem(48000008, 1);

            // Item, skill and mercenary shops are all refreshed with true so the new hero starts
            // with filled shops.
            SingletonObject<ItemManager>.GetInst().RefreshShop(true);
            SingletonObject<SkillManager>.GetInst().RefreshShop(true);
            SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(true);

            m_avatarData.MainStoryID = 1001;
            m_avatarData.WeaponQuality = 1;
            if (SingletonObject<OpenManager>.GetInst().IsOpen(1003))
            {
                SingletonObject<MercenaryManager>.GetInst().RefreshMercenary(true);
            }
            // InitOpenDict receives true here and false in the reload branch, so the two paths
            // initialise the open-feature table differently.
            SingletonObject<OpenManager>.GetInst().InitOpenDict(true);
        }
        else
        {
            // Reload path: the stored key is reused, so LoadAvatarData reads exactly the entries
            // written under this hero's key.
            string gameDataStr = unLockHeroData.HeroGameDataString;
            m_avatarData = new AvatarData(gameDataStr);
            m_avatarData.PlayerID = nPlayerID;
            // LoadAvatarData only adds into MyAvatarData, so the fresh AvatarData created just
            // above must be in place first.
            LoadAvatarData(gameDataStr);
            // Shop, mercenary, secret, space and skill refresh timers resume from the remaining
            // times saved on the record rather than restarting.
            SingletonObject<CTimerManager>.GetInst().SetShopLeftTime(MyAvatarData.LeftShopRefreshTime);
            SingletonObject<CTimerManager>.GetInst().SetMercenaryShopLeftTime(MyAvatarData.LeftMercenaryRefreshTime);
            SingletonObject<CTimerManager>.GetInst().SerSecretShopLeftTime(MyAvatarData.LeftSecretShopTime);
            SingletonObject<CTimerManager>.GetInst().SetSpaceShopLeftTime(MyAvatarData.LeftSpaceShopTime);
            SingletonObject<SkillManager>.GetInst().SetLeftTime(MyAvatarData.LeftSkillRefreshTime);
            // The tower level is taken from the shared record, so every hero resumes at the same
            // floor.
            SingletonObject<AvatarDataManager>.GetInst().CurrTowerLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor;
         
            SingletonObject<OpenManager>.GetInst().InitOpenDict(false);
            int lucky = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE);
            if (lucky > 5000) //幸运值溢出5000 全部转化为钻石
            {
                // Adding 5000 - lucky, a negative delta equal to the excess, lowers the stored
                // luck exactly to the 5000 cap.
                m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE, 5000 - lucky);
                int diamond = lucky - 5000;
                // The excess converts at one item per 500 points, rounded up: luck 6200 leaves an
                // excess of 1200, 1200 / 500 is 2 with remainder 200, so 3 items are granted.
                SingletonObject<ItemManager>.GetInst().AddItem(43000020, diamond / 500 + ((diamond % 500 != 0) ? 1 : 0));
            }
            int str = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE);
            // Strength, agility and intelligence share a cap of 10000 and pay one item per excess
            // point; for example 10250 strength is trimmed to 10000 and yields 250 items.
            if (str > 10000) //力量值溢出
            {
                m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE, 10000 - str);
                SingletonObject<ItemManager>.GetInst().AddItem(45010001, str - 10000);
            }
            int agi = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE);
            if (agi > 10000) //敏捷值溢出
            {
                m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE, 10000 - agi);
                SingletonObject<ItemManager>.GetInst().AddItem(45010001, agi - 10000);
            }
            int intel = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
            if (intel > 10000) //智力值溢出
            {
                m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, 10000 - intel);
                SingletonObject<ItemManager>.GetInst().AddItem(45010001, intel - 10000);
            }
            int hp = m_avatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE);
            if (hp > 100000) //HP值溢出
            {
                m_avatarData.AddExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE, 100000 - hp);
                // HP excess pays one item per 10 points with integer division: 100025 is trimmed
                // to 100000 and yields 2 items, and the leftover 5 points give nothing.
                SingletonObject<ItemManager>.GetInst().AddItem(45010008, (hp - 100000) / 10);
            }

            // One-time step per account: any ForverDifficulty is refunded as that many items and
            // zeroed, then IsRestoreDifficulty is set so it never repeats. Since GetMaxLevel adds
            // 10 levels per difficulty point, zeroing lowers the cap, for example by 20 when
            // difficulty was 2.
            if (m_forverData.IsRestoreDifficulty == 0)
            {
                if(m_forverData.ForverDifficulty>0)
                {
                    SingletonObject<ItemManager>.GetInst().AddItem(49000011, m_forverData.ForverDifficulty);
                    m_forverData.ForverDifficulty = 0;
                }

                m_forverData.IsRestoreDifficulty=1; //恢复原来难度
            }
        }

        // Runs after both branches so the card reflects the hero just loaded; UpdateAvatarCard
        // leaves the card as it was if the hero has no PlayerContent.
        UpdateAvatarCard();
    }

    /// <summary>
    /// 永久加载游戏数据
    /// </summary>
    public void LoadForverData()
    {
        #region 解锁英雄
        // Every section clears its list before loading, so calling this again replaces entries
        // instead of duplicating them; records are separated by '$' and empty pieces are skipped.
        this.ForverData.UnlockHeroList.Clear(); //解锁英雄数据
        string gameDataStr = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_UNLOCKHERO);
        // A saved value of "A$B$" splits into "A", "B" and an empty last piece, which the
        // emptiness check below drops.
        string[] lockHeroStrList = gameDataStr.Split('$');
        int currIndex = 0;
        foreach (string lockHeroStr in lockHeroStrList)
        {
            if(string.IsNullOrEmpty(lockHeroStr))
                continue;

            UnLockheroData aData = new UnLockheroData(lockHeroStr);
            currIndex = aData.PlayerID;
            // Loaded records are added with the flag false, whereas purchase paths such as
            // PayCallBack pass true.
            this.ForverData.AddUnlockHero(aData, false);
        }
        #endregion

        #region 永久英雄成就列表
        this.ForverData.AchieveList.Clear(); //永久成就
        string achieveGameDataStr = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_ACHIEVE);
        string[] achieveStrList = achieveGameDataStr.Split('$');
        foreach (string achieveStr in achieveStrList)
        {
            if (string.IsNullOrEmpty(achieveStr))
                continue;
            AchieveData aData = new AchieveData(achieveStr);
            currIndex = aData.AchieveID;
            this.ForverData.AddUnlockAchieve(aData, false);
        }
        #endregion

        #region 塔罗牌
        this.ForverData.TarotData.Clear();
        string tarotGameDataStr = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_TAROT);
        string[] tarotStrList = tarotGameDataStr.Split('$');
        foreach (string tarotStr in tarotStrList)
        {
            if (string.IsNullOrEmpty(tarotStr))
                continue;
            TarotData aData = new TarotData(tarotStr);
            currIndex = aData.TarotID;
            this.ForverData.AddTarotData(aData, false);
        }
        #endregion

        #region 通关场景
        this.ForverData.BattleDataList.Clear();
        string battleDataData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_BATTLEDATA);
        string[] battleDataDataList = battleDataData.Split('$');
        foreach (string battleDataStr in battleDataDataList)
        {
            if (string.IsNullOrEmpty(battleDataStr))
                continue;
            BattleData aData = new BattleData(battleDataStr);
            currIndex = aData.ChallengeID;
            this.ForverData.AddBattleData(aData, false);
        }
        #endregion

        #region 仓库
        this.ForverData.DepotList.Clear();
        string depotDataData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_DEPOT);
        string[] depotDataDataList = depotDataData.Split('$');
        foreach (string depotDataStr in depotDataDataList)
        {
            if (string.IsNullOrEmpty(depotDataStr))
                continue;
            ItemData aData = new ItemData(depotDataStr);
            currIndex = aData.ItemID;
            // Depot, mission, lottery and trusteeship records whose parsed ID is 0 are dropped
            // rather than stored.
            if (currIndex == 0)
                continue;

            this.ForverData.AddDepot(aData, false);
        }
        #endregion

        #region 任务
        this.ForverData.MissionList.Clear();
        string missionData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_MISSION);
        string[] missionDataList = missionData.Split('$');
        foreach (string missionStr in missionDataList)
        {
            if (string.IsNullOrEmpty(missionStr))
                continue;
            MissionData aData = new MissionData(missionStr);
            currIndex = aData.MissionID;
            if (currIndex == 0)
                continue;

            this.ForverData.AddMission(aData, false);
        }
        #endregion

        #region 物品抽奖
        this.ForverData.LotteryList.Clear();
        string lotteryData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_LOTTERY_LIST);
        string[] lotteryStrLists = lotteryData.Split('$');
        foreach (string lotteryStrits in lotteryStrLists)
        {
            if (string.IsNullOrEmpty(lotteryStrits))
                continue;
            ItemData aData = new ItemData(lotteryStrits);
            currIndex = aData.ItemID;
            if (currIndex == 0)
                continue;

            this.ForverData.AddLotteryData(aData, false);
        }
        #endregion

        #region 宠物蛋
        this.ForverData.EggList.Clear();
        string eggData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_EGG_EGG_LIST);
        string[] eggStrLists = eggData.Split('$');
        foreach (string eggStrits in eggStrLists)
        {
            if (string.IsNullOrEmpty(eggStrits))
                continue;
            // Egg and time-gift records are added as parsed, with no ID filter.
            EggData aData = new EggData(eggStrits);

            this.ForverData.AddEgg(aData, false);
        }
        #endregion

        #region 预约礼包
        this.ForverData.CDKList.Clear();
        string giftData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_GIFT_LIST);
        string[] giftStrLists = giftData.Split('$');
        foreach (string giftStrits in giftStrLists)
        {
            if (string.IsNullOrEmpty(giftStrits))
                continue;
            // Gift and gift-shop sections store bare integer IDs; a piece that converts to 0 is
            // skipped.
            int gift = MyConvert_Convert.ToInt32(giftStrits);
            if (gift == 0)
                continue;

            this.ForverData.AddGift(gift, false);
        }
        #endregion

        #region 礼包列表
        this.ForverData.GiftShopList.Clear();
        string giftShopData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_GIFT_SHOP_LIST);
        string[] giftShopStrLists = giftShopData.Split('$');
        foreach (string giftShopStrits in giftShopStrLists)
        {
            if (string.IsNullOrEmpty(giftShopStrits))
                continue;
            int giftShop = MyConvert_Convert.ToInt32(giftShopStrits);
            if (giftShop == 0)
                continue;

            this.ForverData.AddGiftShop(giftShop, false);
        }
        #endregion
        #region 托管
        this.ForverData.MapTrusteeshipList.Clear();
        string mapTrusteeshipData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_MAPTRUSTEESHIP);
        string[] mapTrusteeshipStrLists = mapTrusteeshipData.Split('$');
        foreach (string mapTrusteeshipStrits in mapTrusteeshipStrLists)
        {
            if (string.IsNullOrEmpty(mapTrusteeshipStrits))
                continue;
            ItemData map = new ItemData(mapTrusteeshipStrits);
            if (map.ItemID == 0)
                continue;

            this.ForverData.AddMapTrusteeship(map, false);
        }
        #endregion
        #region 定时礼包
        this.ForverData.TimeGiftList.Clear();
        string timeGiftData = GameDataManager.GetStringData(GameDataString.GAMEDATA_FORVERDATA_TIMEGIFT);
        string[] timeGiftStrLists = timeGiftData.Split('$');
        foreach (string timeGiftStrits in timeGiftStrLists)
        {
            if (string.IsNullOrEmpty(timeGiftStrits))
                continue;
            TimeGiftData map = new TimeGiftData(timeGiftStrits);
            this.ForverData.AddTimeGift(map, false);
        }
        #endregion
        // Purchases recorded in BuyGift are re-applied after the saved gift-shop list loads: 2
        // restores key 4003, and 1 restores both 4001 and 4003, matching how PayCallBack sets
        // BuyGift.
        if (this.ForverData.BuyGift == 2)
        {
            this.ForverData.AddGiftShop(4003,true);
        }
        else if (this.ForverData.BuyGift == 1)
        {
            this.ForverData.AddGiftShop(4001, true);
            this.ForverData.AddGiftShop(4003, true);
        }
        // Tarot, lottery, tower and forver timers resume from the stored remaining times, and
        // TimeGiftManager starts only after TimeGiftList has been filled above.
        SingletonObject<CTimerManager>.GetInst().SetTarotLeftTime(this.ForverData.LeftTarotTime);
        SingletonObject<CTimerManager>.GetInst().SetLotteryTime(this.ForverData.LeftLotteryTime);
        SingletonObject<CTimerManager>.GetInst().SetTowerTime(this.ForverData.LeftTowerTime);
        SingletonObject<CTimerManager>.GetInst().SetForverTime(this.ForverData.LeftForverTime);
        SingletonObject<TimeGiftManager>.GetInst().Start();
    }

    /// <summary>
    /// 加载游戏数据
    /// </summary>
    /// <param name="gameDataStr"></param>
    public void LoadAvatarData(string gameDataStr)
    {
        #region 装备列表
        // Every entry's key is the hero key followed by a fixed suffix, so heroes with different
        // keys never read each other's data; with a hero key "k", equipment comes from "k" plus
        // the equipment suffix. Entries are only added, so a fresh AvatarData must be set first,
        // as InitNewPlayerData does.
        string equipGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_EQUIP);
        string[] equipStrLists = equipGameDataStr.Split('$');
        int currIndex = 0;
        foreach (string equipStrits in equipStrLists)
        {
            if(string.IsNullOrEmpty(equipStrits))
                continue;
            ItemData equipData = new ItemData(equipStrits);
            
            MyAvatarData.AddEquip(equipData, false);
        }
        #endregion
        #region 物品列表
        string itemGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_ITEM);
        string[] itemStrLists = itemGameDataStr.Split('$');
        foreach (string itemStr in itemStrLists)
        {
            if (string.IsNullOrEmpty(itemStr))
                continue;

            ItemData itemData = new ItemData(itemStr);

            MyAvatarData.AddItem(itemData, false);
        }
        #endregion
        #region 技能列表
        string skillGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILL);
        string[] skillStrLists = skillGameDataStr.Split('$');
        foreach (string skillStr in skillStrLists)
        {
            if (string.IsNullOrEmpty(skillStr))
                continue;

            SkillData skillData = new SkillData(skillStr);

            MyAvatarData.AddSkill(skillData, false);
        }
        #endregion
        #region 商店物品
        string shopItemGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SHOP);
        string[] shopItemStrLists = shopItemGameDataStr.Split('$');
        foreach (string shopItemStr in shopItemStrLists)
        {
            if (string.IsNullOrEmpty(shopItemStr))
                continue;

            ItemData aData = new ItemData(shopItemStr);

            MyAvatarData.AddShopItem(aData, false);
        }
        #endregion
        #region 商店技能
        string shopSkillGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SKILLSHOP);
        string[] shopSkillStrLists = shopSkillGameDataStr.Split('$');
        foreach (string shopSkillStr in shopSkillStrLists)
        {
            if (string.IsNullOrEmpty(shopSkillStr))
                continue;

            SkillData aData = new SkillData(shopSkillStr);

            MyAvatarData.AddShopSkill(aData, false);
        }
        #endregion
        #region 佣兵
        string mercenaryGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY);
        string[] mercenaryStrLists = mercenaryGameDataStr.Split('$');
        foreach (string mercenaryStr in mercenaryStrLists)
        {
            if (string.IsNullOrEmpty(mercenaryStr))
                continue;

            MercenaryData aData = new MercenaryData(mercenaryStr);

            // Mercenaries and expeditions whose ID is 0 are skipped; the shop and collect lists
            // here are added as parsed.
            if (aData.MercenaryID == 0)
                continue;

            MyAvatarData.AddMercenary(aData, false);
        }
        #endregion
        #region 佣兵商店
        string mercenaryShopGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP);
        string[] mercenaryShopStrLists = mercenaryShopGameDataStr.Split('$');
        foreach (string mercenaryShopStr in mercenaryShopStrLists)
        {
            if (string.IsNullOrEmpty(mercenaryShopStr))
                continue;

            MercenaryData mercCenary = new MercenaryData(mercenaryShopStr);
            MyAvatarData.AddMercenaryShop(mercCenary, false);
        }
        #endregion
        #region 秘商店
        string secretShopGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SECRET_SHOP);
        string[] secretShopAStrLists = secretShopGameDataStr.Split('$');
        for (int i = 0, icount = secretShopAStrLists.Length; i < icount; i++)
        {
            if (string.IsNullOrEmpty(secretShopAStrLists[i]))
                continue;

            SecretShopData aData = new SecretShopData(secretShopAStrLists[i]);

            // The secret shop entry carries its item as a nested save string, parsed into its own
            // ItemData only when non-empty; otherwise ShopItemData stays as the constructor left
            // it.
            string itemSaveStr = aData.GetItemSaveString();
            if (!string.IsNullOrEmpty(itemSaveStr))
            {
                aData.ShopItemData = new ItemData(itemSaveStr);
            }
            MyAvatarData.AddSecretShopItem(aData, false);
        }
        #endregion

        #region 探险
        string tanxianGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_TANXIAN_DATA);
        string[] tanxianStrLists = tanxianGameDataStr.Split('$');
        for (int i = 0, icount = tanxianStrLists.Length; i < icount; i++)
        {
            if (string.IsNullOrEmpty(tanxianStrLists[i]))
                continue;

            TanxianData tanxian = new TanxianData(tanxianStrLists[i]);
            if (tanxian.TanxianID == 0)
                continue;
            MyAvatarData.AddTanxianItem(tanxian, false);
        }
        #endregion
        #region 收集商店
        string collectGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_COLLECT_DATA);
        string[] collectStrLists = collectGameDataStr.Split('$');
        for (int i = 0, icount = collectStrLists.Length; i < icount; i++)
        {
            if (string.IsNullOrEmpty(collectStrLists[i]))
                continue;

            CollectData aData = new CollectData(collectStrLists[i]);
            MyAvatarData.AddCollect(aData, false);
        }
        #endregion
        #region 玩家额外属性
        string attrGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_ATTRDATA_DATA);
        string[] attrStrList = attrGameDataStr.Split('$');
        for (int i = 0, icount = attrStrList.Length; i < icount; i++)
        {
            if (string.IsNullOrEmpty(attrStrList[i]))
                continue;

            AttrData aData = new AttrData(attrStrList[i]);
            // The stored Key is cast straight to eTechAttr, so saved keys must match that enum's
            // values.
            currIndex = aData.Key;

            MyAvatarData.AddExtraAttr((eTechAttr)currIndex, aData);
        }
        #endregion

        #region 符文商店
        string fuwenShopGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP);
        string[] fuwenShopStrLists = fuwenShopGameDataStr.Split('$');
        foreach (string fuwenShopStr in fuwenShopStrLists)
        {
            if (string.IsNullOrEmpty(fuwenShopStr))
                continue;

            ItemData aData = new ItemData(fuwenShopStr);

            MyAvatarData.AddFuwenShopItem(aData, false);
        }
        #endregion
        #region 已激活符文
        string activeFuwenDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_FUWEN_DATA);
        string[] activeFuwenStrLists = activeFuwenDataStr.Split('$');
        foreach (string activeFuwenStr in activeFuwenStrLists)
        {
            if (string.IsNullOrEmpty(activeFuwenStr))
                continue;

            // Active runes are stored as bare IDs; an empty piece or a value that converts to 0 is
            // ignored.
            currIndex = MyConvert_Convert.ToInt32(activeFuwenStr);
            if (currIndex == 0)
                continue;

            MyAvatarData.AddActiveFuwen(currIndex, false);
        }
        #endregion

        #region 离线奖励
        string offlineDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_OFFLINE);
        // Offline rewards use "id~num" pairs inside each '$' piece, so "5~3" restores item 5 with
        // count 3; pieces with fewer than two fields, including empty ones, are skipped by the
        // length check instead of an emptiness test.
        string[] offlineStrList = offlineDataStr.Split('$');
        foreach (string offlineStr in offlineStrList)
        {
            string[] offlineInfoStr = offlineStr.Split('~');
            if (offlineInfoStr.Length >= 2)
            {
                int itemId = MyConvert_Convert.ToInt32(offlineInfoStr[0]);
                int num = MyConvert_Convert.ToInt32(offlineInfoStr[1]);

                // A new ItemData is filled with just the parsed ID and count before RestoreItem
                // hands it to the record.
                ItemData aData = new ItemData("");
                aData.ItemID = itemId;
                aData.Num = num;

                MyAvatarData.RestoreItem(aData);
            }
        }

        #endregion

        #region 空间商店
        string spaceShopGameDataStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_SPACE_SHOP);
        string[] spaceShopAStrLists = spaceShopGameDataStr.Split('$');
        for (int i = 0, icount = spaceShopAStrLists.Length; i < icount; i++)
        {
            if (string.IsNullOrEmpty(spaceShopAStrLists[i]))
                continue;

            SpaceShopData aData = new SpaceShopData(spaceShopAStrLists[i]);

            // Same nested-item handling as the secret shop above.
            string itemSaveStr = aData.GetItemSaveString();
            if (!string.IsNullOrEmpty(itemSaveStr))
            {
                aData.ShopItemData = new ItemData(itemSaveStr);
            }
            MyAvatarData.AddSpaceShopItem(aData, false);
        }
        #endregion
        #region 瘟神石
        string wenshenStr = GameDataManager.GetStringData("" + gameDataStr + GameDataString.GAMEDATA_MYDATA_HERODATA_WENSHEN);
        string[] wenshenStrList = wenshenStr.Split('$');
        for (int i = 0, icount = wenshenStrList.Length; i < icount; i++)
        {
            if (string.IsNullOrEmpty(wenshenStrList[i]))
                continue;

            ItemData item = new ItemData(wenshenStrList[i]);
            MyAvatarData.AddWenshen(item, false);
        }
        #endregion

    }

    /// <summary>
    /// Does nothing once the hero is at or above the GetMaxLevel cap, so experience gained at the
    /// cap is not stored.
    /// </summary>
    public void AddExp(long exp, bool ShowHUD = true)
    {
        int nMaxLevel = this.GetMaxLevel();
        int nCurLevel = m_avatarData.Level;
        if (nCurLevel >= nMaxLevel)
            return;

        // Exp is kept as a string and converted here; a string that is not a number makes
        // Convert.ToInt64 throw.
        long sexp = Convert.ToInt64(m_avatarData.Exp);
        long rexp = sexp + exp;
        long maxexp = GetMaxExp(m_avatarData.Level);
        int levelup = 0;
        // Consumes whole levels while enough experience remains, reading each next level's
        // requirement: from level 1 with 0 stored and 2000 gained, 2000 - 250 leaves 1750, 1750 -
        // 1000 leaves 750, and 750 is below 2250, so two levels are gained and 750 is kept.
        while (rexp >= maxexp)
        {
            rexp -= maxexp;
            levelup++;
            maxexp = GetMaxExp(m_avatarData.Level + levelup);
        }
        if (rexp < 0)
            rexp = 0;
        m_avatarData.Exp = rexp.ToString();
        // The remainder is saved before LevelUp, which clamps the target level to the cap; the
        // loop itself does not look at the cap.
        if (levelup > 0)
            LevelUp(m_avatarData.Level + levelup);
        // The popup shows the raw amount passed in, and only for positive gains.
        if (exp > 0 && ShowHUD)
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900104, 0, exp);//+经验
        // Only panels that are open get their experience display refreshed.
        if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
            SingletonObject<PlayerInfoMediator>.GetInst().UpdateExp();
        if (SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
            SingletonObject<BattleRoleMediator>.GetInst().UpdateExp();
        if (SingletonObject<HomeMainMediator>.GetInst().IsOpen)
            SingletonObject<HomeRoleMediator>.GetInst().UpdateExp();
    }

    /// <summary>
    /// Experience needed to leave nLevel, in four bands: below 50 it is 250 × n² (level 10 needs
    /// 25,000), below 100 it is 500 × n² (level 60 needs 1,800,000), below 500 it is 6 × n³ (level
    /// 200 needs 48,000,000), and from 500 on n⁴ (level 500 needs 62,500,000,000). The upper bands
    /// cast to long before multiplying so the powers stay out of int overflow.
    /// </summary>
    public long GetMaxExp(int nLevel)
    {
        if (50 > nLevel)
        {
            return nLevel * nLevel * 250;
        }
        else if (100 > nLevel)
        {
            return nLevel * nLevel * 500;
        }
        else if (500 > nLevel)
        {
            return (long)nLevel * nLevel * nLevel * 6;
        }
        else
        {
            return (long)nLevel * nLevel * nLevel * nLevel;
        }
    }

    /// <summary>
    /// The cap is 100 plus the record's ExtraLevel, the rune MaxLevel effect and 10 per
    /// ForverDifficulty point: ExtraLevel 5, rune 3 and difficulty 2 give 100 + 5 + 3 + 20 = 128.
    /// It reads MyAvatarData, so a hero must be loaded.
    /// </summary>
    public int GetMaxLevel()
    { 
        int nFuwenLevel = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.MaxLevel);
        int extraLevel = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty * 10;
        return 100 + MyAvatarData.ExtraLevel + nFuwenLevel+extraLevel;
    }

    public void LevelUp(int nNextLevel)
    {
        int nMaxLevel = this.GetMaxLevel();
        if (nNextLevel > nMaxLevel)
            nNextLevel = nMaxLevel;
        // One skill point per level gained, measured from the current level to the clamped target,
        // so going from 3 to 5 adds 2 points.
        m_avatarData.LeftSkillPoint += (nNextLevel - m_avatarData.Level);
        m_avatarData.Level = nNextLevel;

        // Keeps the unlock record's HeroLevel in step with the loaded hero.
        UnLockheroData unlockData = this.ForverData.GetUnlockHeroData(m_avatarData.PlayerID);
        if (unlockData != null)
            unlockData.HeroLevel = nNextLevel;

        SingletonObject<LevelUpMediator>.GetInst().ShowLevelUp();

        // The card is rebuilt before the battle refill below, so HP and MP are raised on the card
        // just built.
        UpdateAvatarCard();
        
        if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
        {
            SingletonObject<Avatar>.GetInst().AddHp(99999); //加到溢出
            SingletonObject<Avatar>.GetInst().AddMp(99999);
        }

        if (SingletonObject<PlayerInfoMediator>.GetInst().IsOpen)
            SingletonObject<PlayerInfoMediator>.GetInst().UpdateExp();
        if (SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
            SingletonObject<BattleRoleMediator>.GetInst().UpdateExp();

        SingletonObject<AchieveManager>.GetInst().UpdateAchieve(eAchieveType.Level, m_avatarData.Level);
    }

    /// <summary>
    /// Counts strength books only; GetAvatarCard converts the count into stat points, so the card
    /// is rebuilt right after.
    /// </summary>
    public void AddStrength(int value, int num)
    {
        m_avatarData.StrengthBookNum += num;
        UpdateAvatarCard();
    }

    public void AddAgility(int value, int num)
    {
        m_avatarData.AgilityBookNum += num;
        UpdateAvatarCard();
    }

    public void AddIntelligence(int value, int num)
    {
        m_avatarData.IntelligenceBookNum += num;
        UpdateAvatarCard();
    }

    /// <summary>
    /// Tests whether current gold plus nAdd stays at or above 0, using the full amount without the
    /// discount AddGold applies. On failure it offers the recharge screen unless that screen is
    /// already open, and returns false whatever the player then chooses.
    /// </summary>
    public bool CheckGold(int nAdd, BaseMediator jumpMediator = null)
    {
        if (m_forverData.Gold + nAdd < 0)
        {
            if(!SingletonObject<RechargeMediator>.GetInst().IsOpen)
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920001), delegate(PopFrameMediator.ClickType mClickType)//金钱不足，是否购买金钱？
                {
                    if (mClickType == PopFrameMediator.ClickType.clickOk)
                    {
                        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(jumpMediator, true);
                    }
                });
            return false;
        }
        return true;
    }

    /// <summary>
    /// Scans equipped items in order, checking each one's ExtraSkill2 special and then its
    /// ExtraSkill3 special; the first special with a type-11 entry returns that entry's first
    /// argument, which AddGold grants as an item ID. Returns 0 when no equipped item has one.
    /// </summary>
    public int AutoExchangeGold()
    {
      List<ItemData> ls= SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
      foreach (var item in ls)
      {
          int skillID = item.ExtraSkill2;
          EquipSpecialContent EspecialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
          if(EspecialContent!=null)
          {
              for (int i = 0; i < EspecialContent.SpecialType.Count; i++)
              {
                  if (EspecialContent.SpecialType[i] == 11)
                      return EspecialContent.SpecialArgs[i].list[0];
              }
          }
           skillID = item.ExtraSkill3;
           EspecialContent = HolderManager.m_EquipSpecialHolder.GetStaticInfo(skillID);
          if(EspecialContent!=null)
          {
              for (int i = 0; i < EspecialContent.SpecialType.Count; i++)
              {
                  if (EspecialContent.SpecialType[i] == 11)
                      return EspecialContent.SpecialArgs[i].list[0];
              }
          }
      }
      return 0;
        
    }

    /// <summary>
    /// Returns false and changes nothing for 0 or when a spend would take gold below 0; otherwise
    /// it applies the spend discount, records spending, caps the total, refreshes open panels and
    /// returns true.
    /// </summary>
    public bool AddGold(long nAdd, bool ShowHUD = true,bool autoExchange=false)
    {
        if (nAdd == 0)
            return false;
        long nValue = m_forverData.Gold;
        int nMaxValue = 2000000000;
        if (nAdd < 0) //扣钱
        {
            double gPercent = this.m_currCharacterCard.GetAttr(EnumAttr.ATTR_GOLD_REDUCE);
            // Spending is reduced by the card's gold discount and CeilToInt rounds the negative
            // result toward zero: -1000 at 0.2 becomes -800, and -999 at 0.1 gives -899.1, which
            // becomes -899.
            nAdd = Mathf.CeilToInt((float)(nAdd * (1 - gPercent)));// 打折
        }
        nValue += nAdd;
        if (nValue < 0)
            return false;

        // CostGold is a string running total of discounted spending, parsed, increased and written
        // back, followed by a card rebuild.
        if (nAdd < 0) //统计消耗
        {
            long consumeGold = Convert.ToInt64(this.ForverData.CostGold);
            this.ForverData.CostGold = (consumeGold + (-nAdd)).ToString();
            UpdateAvatarCard();
        }
        // Totals above 2,000,000,000 are capped; with autoExchange and a qualifying equipment
        // special, one cap's worth is removed and one item granted instead, so 1,999,999,000 +
        // 5,000 = 2,000,004,000 leaves 4,000 gold and one item.
        if (nValue > nMaxValue)
        {
            if (autoExchange)
            {
                int id=AutoExchangeGold();
                if (id != 0)
                {
                    nValue -= nMaxValue;
                    SingletonObject<ItemManager>.GetInst().AddItem(id, 1);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(id, 0, 1);
                }
                else
                {
                    nValue = nMaxValue;
                }
            }
            else
                nValue = nMaxValue; //超过最大值
        }
        m_forverData.Gold = (int)nValue;

        // For gains the popup shows the requested nAdd, even when the cap kept part of it.
        if (nAdd > 0 && ShowHUD)
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900101, 0, nAdd);

        // Only open panels get their price or material checks refreshed; the common gold display
        // is updated every time.
        if (SingletonObject<ShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<ShopMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }
        if (SingletonObject<MercenaryShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<MercenaryShopMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }
        if (SingletonObject<SkillShopMediator>.GetInst().IsOpen)
        {
            SingletonObject<SkillShopMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }
        if (SingletonObject<ProtectUpMediator>.GetInst().IsOpen)
        {
            SingletonObject<ProtectUpMediator>.GetInst().CheckPrice(m_forverData.Gold);
        }
        if (SingletonObject<EquipRemakeMediator>.GetInst().IsOpen)
        {
            SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
        }
        if (SingletonObject<TransformMediator>.GetInst().IsOpen)
        {
            SingletonObject<TransformMediator>.GetInst().CheckMaterial();
        }
        SingletonObject<UIManager>.GetInst().SetCommonGold(m_forverData.Gold);
        return true;
    }

    /// <summary>
    /// Same test as CheckGold for diamonds, but when the recharge screen is already open it shows a
    /// red text tip instead of the purchase prompt; closeFromMediator is passed through to the
    /// recharge screen.
    /// </summary>
    public bool CheckDiamond(int nAdd, BaseMediator jumpMediator = null, bool closeFromMediator = true)
    {
        if (m_forverData.Diamond + nAdd < 0)
        {
            if (!SingletonObject<RechargeMediator>.GetInst().IsOpen)
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920002), delegate(PopFrameMediator.ClickType mClickType)//魔钻不足，是否购买魔钻？
                {
                    if (mClickType == PopFrameMediator.ClickType.clickOk)
                    {
                        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(jumpMediator, closeFromMediator);
                    }
                });
            else
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920003), Color.red);
            return false;
        }
        return true;
    }
    /// <summary>
    /// Red-diamond version of CheckDiamond, with its own prompt and tip texts.
    /// </summary>
    public bool CheckRedDiamond(int nAdd, BaseMediator jumpMediator = null, bool closeFromMediator = true)
    {
        if (m_forverData.RedDiamond + nAdd < 0)
        {
            if (!SingletonObject<RechargeMediator>.GetInst().IsOpen)
                SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2920012), delegate(PopFrameMediator.ClickType mClickType)
                {
                    if (mClickType == PopFrameMediator.ClickType.clickOk)
                    {
                        SingletonObject<RechargeMediator>.GetInst().OpenFromMediator(jumpMediator, closeFromMediator);
                    }
                });
            else
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2920013), Color.red);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Unlike AddGold there is no zero check and no upper cap: an amount of 0 returns true and
    /// still refreshes the display. Spends use the card's diamond discount and are refused if the
    /// balance would go negative.
    /// </summary>
    public bool AddDiamond(int nAdd, bool ShowHUD = true)
    {
        int nValue = m_forverData.Diamond;
        if (nAdd < 0)
        {
            double dPercent = this.m_currCharacterCard.GetAttr(EnumAttr.ATTR_DIAMOND_REDUCE);
            nAdd = Mathf.CeilToInt((float)(nAdd * (1 - dPercent)));// 打折
        }
        nValue += nAdd;
        if (nValue < 0)
            return false;
        if (nAdd < 0) //统计消耗
        {
            long consumeDiamond = Convert.ToInt64(this.ForverData.CostDiamond);
            this.ForverData.CostDiamond = (consumeDiamond + (-nAdd)).ToString();
            UpdateAvatarCard();
        }
        m_forverData.Diamond = nValue;

        if (nAdd > 0 && ShowHUD)
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900102,0, nAdd);
        SingletonObject<UIManager>.GetInst().SetCommonDiamond(m_forverData.Diamond);
        return true;
    }



    /// <summary>
    /// Works like AddDiamond with the red-diamond discount, and also feeds the discounted spend to
    /// equipped items as growth experience.
    /// </summary>
    public bool AddRedDiamond(int nAdd, bool ShowHUD = true)
    {
        int nValue = m_forverData.RedDiamond;
        if (nAdd < 0)
        {
            double dPercent = this.m_currCharacterCard.GetAttr(EnumAttr.ATTR_RED_DIAMOND_REDUCE);
            nAdd = Mathf.CeilToInt((float)(nAdd * (1 - dPercent)));// 打折
        }
        nValue += nAdd;
        if (nValue < 0)
            return false;
        if (nAdd < 0) //统计消耗
        {
            long consumeDiamond = Convert.ToInt64(this.ForverData.CostRedDiamond);
            this.ForverData.CostRedDiamond = (consumeDiamond + (-nAdd)).ToString();
            UpdateAvatarCard();
            if (MyAvatarData != null)
            {
                var ls = MyAvatarData.EquipData;
                for (int i = 0; i < ls.Count; i++)
                {
                    EquipContent info = HolderManager.m_EquipHolder.GetStaticInfo(ls[i].ItemID);
                    // Only equipment whose GrowNeedExp has at least two entries and starts with 2
                    // grows from this spending; after a discounted spend of 300, each such item
                    // receives 300.
                    if (info != null && info.GrowNeedExp.Count >= 2 && info.GrowNeedExp[0] == 2)
                    {
                        SingletonObject<ItemManager>.GetInst().AddGrowExp(ls[i], info, -nAdd);
                    }
                }
            }
        }
        m_forverData.RedDiamond = nValue;

        if (nAdd > 0 && ShowHUD)
            SingletonObject<HUDAwardMediator>.GetInst().ShowAward(41900107, 0, nAdd);
        SingletonObject<UIManager>.GetInst().SetRedDiamond(m_forverData.RedDiamond);
        return true;
    }

    /// <summary>
    /// 判断英雄解锁没有
    /// </summary>
    public bool IsHeroLocked(int nPlayerID)
    {
        // Heroes with no config or with UnLockCondition 0 count as unlocked; only heroes with a
        // condition consult ForverData.
        PlayerContent info = HolderManager.m_PlayerHolder.GetStaticInfo(nPlayerID);
        if (info == null)
            return false;
        if (info.UnLockCondition == 0)
            return false;

        return m_forverData.IsHeroLocked(nPlayerID);
    }

    public void PayCallBack(int shopID)
    {
        // Delivers a completed purchase according to the shop entry's ItemType; an unknown shopID
        // delivers nothing but still runs the first-charge check and panel refresh at the end.
        ShopContent shopCor = HolderManager.m_ShopHolder.GetStaticInfo(shopID);
        ForverData mForverData = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        if (shopCor != null)
        {
            if (shopCor.ItemType == 1)
            {
                // Type 1 grants the first GetItem value as diamonds, which is never discounted
                // because the amount is positive, and the same value counts toward TotalPay; an
                // ExtraItem pair is granted as item ID and count.
                SingletonObject<AvatarDataManager>.GetInst().AddDiamond(shopCor.GetItem[0].list[0], ShowHUD: true);
                mForverData.TotalPay += shopCor.GetItem[0].list[0];
                if (shopCor.ExtraItem.Count >= 2)
                {
                    SingletonObject<ItemManager>.GetInst().AddItem(shopCor.ExtraItem[0], shopCor.ExtraItem[1]);
                    ItemContent info = HolderManager.m_ItemHolder.GetStaticInfo(shopCor.ExtraItem[0]);
                    if (info != null)
                    {
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(shopCor.ExtraItem[0], info.Quality, shopCor.ExtraItem[1]);
                    }
                }
            }else if(shopCor.ItemType == 11)
            {
                SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(shopCor.GetItem[0].list[0], ShowHUD: true);
                mForverData.TotalPay += shopCor.GetItem[0].list[0];
            }
            else if (shopCor.ItemType == 14) //GIFT
            {
                for (int i = 0, icount = shopCor.GetItem.Count; i < icount; i++)
                {
                    // Gift entries need an ID and a count, so shorter entries are skipped. The
                    // category is ID / 10000000, which for eight-digit IDs is the leading digit:
                    // 30001234 gives 3 and is handled as equipment, 4 as items, and other values
                    // grant nothing.
                    if (shopCor.GetItem[i].list.Count < 2)
                        continue;
                    int itemID = shopCor.GetItem[i].list[0];
                    int itemNum = shopCor.GetItem[i].list[1];
                    if (itemID / 10000000 == 3) //Equip
                    {
                        int level = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level;
                        // Gift equipment is created at the hero's current level, locked, and one
                        // piece is added per entry.
                        ItemData aData = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)EquipType.EQUIP_TYPE_FUWEN, itemID, level, true, 0, null, true);
                        aData.IsLocked = 1;
                        SingletonObject<ItemManager>.GetInst().AddEquip(aData);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(aData.ItemID, aData.Quality, 1);
                    }
                    else if (itemID / 10000000 == 4) //只有碎片和解锁英雄
                    {
                        ItemContent info = HolderManager.m_ItemHolder.GetStaticInfo(itemID);
                        if (info != null)
                        {
                            // Script 31 unlocks the hero named by ScriptArg with IsNewPlayer set,
                            // so its first InitNewPlayerData seeds a fresh record; script 29 adds
                            // ScriptArg to ExtraDropRate; any other script grants the item with
                            // the listed count.
                            if (info.ScriptID == 31) //解锁英雄
                            {
                                int heroID = MyConvert_Convert.ToInt32(info.ScriptArg);
                                UnLockheroData unlockHero = new UnLockheroData(GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
                                unlockHero.HeroLevel = 1;
                                unlockHero.PlayerID = heroID;
                                unlockHero.IsNewPlayer = 1; //新玩家
                                SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockHero, true);
                                PlayerContent pInfo = HolderManager.m_PlayerHolder.GetStaticInfo(heroID);
                                if (pInfo != null)
                                {
                                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000060, Common.GetText(pInfo.NpcName)), Color.green);
                                }
                            }
                            else if (info.ScriptID == 29)
                            {
                                int extraDrop = MyConvert_Convert.ToInt32(info.ScriptArg);
                                mForverData.ExtraDropRate += extraDrop;
                            }
                            else
                            {
                                ItemData data = SingletonObject<ItemManager>.GetInst().AddItem(itemID, itemNum);
                                SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemID, info.Quality, itemNum);
                            }
                        }
                    }
                }

                // BuyGift becomes 1 for 4001 and 2 for 4003, and a later 4003 cannot overwrite 1;
                // LoadForverData reads this value to restore gift-shop keys.
                if (shopCor.Key == 4001)
                {
                    mForverData.BuyGift = 1;
                }
                else if (shopCor.Key == 4003&&mForverData.BuyGift==0)
                {
                    mForverData.BuyGift = 2;
                }

                // Gift, time-gift, mercenary and offline-award purchases add ten times
                // Common.GetShopPrice to TotalPay.
                mForverData.TotalPay += Common.GetShopPrice(shopCor) * 10;

                // Only gifts that disallow multiple purchases are recorded in GiftShopList.
                if (!shopCor.AllowMulBuy)
                {
                    mForverData.AddGiftShop(shopCor.Key, true);
                }

            }
            else if (shopCor.ItemType == 15) //定时礼包
            {
                for (int i = 0, icount = shopCor.GetItem.Count; i < icount; i++)
                {
                    int timeGiftID = shopCor.GetItem[i].list[0];
                    TimeGiftContent timeGiftCore = HolderManager.m_TimeGiftHolder.GetStaticInfo(timeGiftID);
                    if (timeGiftCore != null)
                    {
                        TimeGiftData timeGiftData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetTimeGiftData(timeGiftID);
                        // Each time-gift ID extends an existing grant. With config Time 24 and
                        // MaxNum 3: the first purchase creates Num 1 and Time 86,400; below MaxNum
                        // each purchase adds one Num and another 86,400; at MaxNum a Time under
                        // 86,400 gets 86,400 added, otherwise Time is set to 86,400 × 3 = 259,200.
                        if (timeGiftData == null)
                        {
                            timeGiftData = new TimeGiftData(GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.TimeGiftData));
                            timeGiftData.Num = 1;
                            timeGiftData.Time = timeGiftCore.Time * 3600;
                            timeGiftData.TimeGiftID = timeGiftID;
                            SingletonObject<AvatarDataManager>.GetInst().ForverData.AddTimeGift(timeGiftData, true);
                        }
                        else if (timeGiftData.Num < timeGiftCore.MaxNum)
                        {
                            timeGiftData.Num++;
                            timeGiftData.Time += timeGiftCore.Time * 3600;
                        }
                        else if (timeGiftData.Time < timeGiftCore.Time * 3600)
                        {
                            timeGiftData.Time += timeGiftCore.Time * 3600;
                        }
                        else
                        {
                            timeGiftData.Time = timeGiftCore.Time * 3600 * timeGiftCore.MaxNum;
                        }
                    }
                    // TimeGiftManager.Start runs once per GetItem entry, including entries whose
                    // config is missing.
                    SingletonObject<TimeGiftManager>.GetInst().Start();
                }
                mForverData.TotalPay += Common.GetShopPrice(shopCor) * 10;
            }
            else if (shopCor.ItemType == 9) //佣兵
            {
                // Type 9 hires the mercenary named by the first GetItem value and marks the hero
                // record with IsBuyMercenary.
                MercenaryData aMercenaryData = SingletonObject<MercenaryManager>.GetInst().CreateMercenary(shopCor.GetItem[0].list[0], 0, true);
                SingletonObject<MercenaryManager>.GetInst().EmployMercenary(aMercenaryData, false);

                MercenaryContent mInfo = HolderManager.m_MercenaryHolder.GetStaticInfo(shopCor.GetItem[0].list[0]);
                if (mInfo != null)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(9000069, Common.GetText(mInfo.Name)), Color.green);
                }
                mForverData.TotalPay += Common.GetShopPrice(shopCor) * 10;
                MyAvatarData.IsBuyMercenary = 1;
            }else if (shopCor.ItemType == 12)
            {
                // Type 12 only sets the offline-award flag and counts the price.
                mForverData.ExtraOfflineAward = 1;
                mForverData.TotalPay += Common.GetShopPrice(shopCor) * 10;
            }
            else if (shopCor.ItemType == 13)
            {
                // Type 13 adds the CDNData sponsor amount to TotalAdvertisingSponsor and leaves
                // TotalPay unchanged.
                mForverData.TotalAdvertisingSponsor += CDNData.SponsorArg;
                
            }
            
        }
        // The first-charge state moves from 0 to 1 once paid total plus sponsorship reaches 1000,
        // for example 900 paid and 100 sponsored; this method never moves it from any other state.
        if (mForverData.TotalPay + mForverData.TotalAdvertisingSponsor >= 1000 && mForverData.TotalPayState == 0)
        {
            mForverData.TotalPayState = 1; //首充奖励
        }
        if (SingletonObject<RechargeMediator>.GetInst().IsOpen)
            SingletonObject<RechargeMediator>.GetInst().InitData();
    }

    /// <summary>
    /// 根据原始技能 给出超过+8级技能的真正等级
    /// </summary>
    /// <param name="origionLevel"></param>
    /// <returns></returns>
    public int GetExtraLevel(int origionLevel)
    {
        // Adds the card's total bonus skill levels to origionLevel and never returns below 1: 3
        // with a bonus of 5 gives 8, and 0 with a bonus of -2 gives 1. The bonus comes from the
        // last card rebuild.
        int addLevel = (int)this.CurrCharacterCard.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL);
        addLevel += origionLevel;
        if(addLevel<1)
            addLevel=1;
        return addLevel;
    }

    /// <summary>
    /// 更新技能等级
    /// </summary>
    /// <param name="equipAttrDict"></param>
    private void UpdateExtraSkill(Dictionary<int, double> equipAttrDict)
    {
        //装备
        int skilLevel = 0;
        // Sums bonus skill levels from equipment, tarot, equipment specials, the god road and
        // runes, then scales the sum by the final special bonus in units of 1/10000: a sum of 20
        // with 2500 becomes (int)(20 × 1.25) = 25.
        skilLevel += (int)SingletonObject<ItemManager>.GetInst().AddEquipAttr(skilLevel, equipAttrDict, eEquipAttr.ATTR_SKILLLEVEL);
        //塔罗
        int tarotIncrease = SingletonObject<ItemManager>.GetInst().EquipTarotIncrease(); //装备塔罗发生变化
        // The tarot increase is written to the card in 1/10000 units before the tarot skill-level
        // bonus is read, so 1500 is stored as 0.15.
        this.m_currCharacterCard.SetAttr(EnumAttr.ATTR_TAROT_UP, tarotIncrease / 10000f);

        skilLevel += (int)SingletonObject<TarotManager>.GetInst().GetTarotAttr(skilLevel, eTarotEffectType.AddSkillLevel); //计算追加到技能值上的塔罗属性

        skilLevel += SingletonObject<ItemManager>.GetInst().EquipSpecialAddLevel();
        //神之路
        skilLevel += SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.SkillLevel);
        skilLevel += SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SkilLevel);
        int finalSkillAdd = SingletonObject<ItemManager>.GetInst().EquipSpecialAddLevel(true);
        skilLevel =(int)( skilLevel * (1f + finalSkillAdd / 10000f));
        //记录总+等级数
        this.m_currCharacterCard.SetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL, skilLevel);
    }

    /// <summary>
    /// 更新角色名片
    /// </summary>
    public void UpdateAvatarCard()
    {
        // Does nothing until a hero is loaded, and leaves the old card when the hero's
        // PlayerContent is missing; otherwise a fresh card is filled first by UpdateExtraSkill and
        // then by GetAvatarCard, both writing into m_currCharacterCard.
        if (MyAvatarData == null)
            return;
        // Battle state is taken from BattleScene's BattleType, not from the client state checked
        // in LevelUp.
        bool inBattle = (SingletonObject<BattleScene>.GetInst().BattleType != eBattleType.None);

        PlayerContent aPlayerLoader = HolderManager.m_PlayerHolder.GetStaticInfo(MyAvatarData.PlayerID);
        if (aPlayerLoader != null)
        {
            m_currCharacterCard = new stCharacterCard(true);
            Dictionary<int, double> equipAttrDict = SingletonObject<ItemManager>.GetInst().GetEquipAttrValue();
            UpdateExtraSkill(equipAttrDict);

            GetAvatarCard(
                equipAttrDict,
                aPlayerLoader,
                (ushort)this.MyAvatarData.Level
            );
            if (!inBattle)
            {
                SingletonObject<CPlayer>.GetInst().UpdatePlayerSpeed();
                SingletonObject<CPlayer>.GetInst().UpdataMercenarySpeed();
            }
            else
            {
                Avatar avatar = SingletonObject<Avatar>.GetInst();
                long curMaxHp = avatar.GetMaxHp();
                // HP and MP keep their fraction across the rebuild: 500 of 1000 is 0.5, so a new
                // maximum of 1200 sets HP to 600. A current maximum of 0 counts as full and avoids
                // dividing by zero.
                float hpPercent = curMaxHp != 0 ? (float)avatar.GetHp() / (float)curMaxHp : 1f;
                long curMaxMp = avatar.GetMaxMp();
                float mpPercent = curMaxMp != 0 ? (float)avatar.GetMp() / (float)curMaxMp : 1f;

                avatar.SetHp((long)(m_currCharacterCard.GetAttr(EnumAttr.ATTR_MAXHP) * hpPercent));//设置生命值
                avatar.SetMp((long)(m_currCharacterCard.GetAttr(EnumAttr.ATTR_MAXMP) * mpPercent));
                avatar.UpdateOriginCard(m_currCharacterCard); //可影响当前HP和MP

                List<int> jewelSkillList = SingletonObject<SkillManager>.GetInst().JewelSkillUpList; //去重
                avatar.ResetJewelSkillList(jewelSkillList);
                List<int> equipSkillList = SingletonObject<ItemManager>.GetInst().EquipSpecialSkillList();
                avatar.ResetEquipSkillList(equipSkillList);
                avatar.ResetPhypleMapBuff();
                Mercenary myMercenary = SingletonObject<BattleScene>.GetInst().GetMercenary();
                if (myMercenary != null)
                    myMercenary.UpdateMercenaryCard();
            }
        }
    }

    public float ExtraLeaderOdds()
    {
        // Sums LeaderOdds in 1/10000 units over learned skills and socketed jewel skills, skipping
        // SkillType 1 and IDs without config: odds of 500 and 1500 give 0.2.
        float leaderRate = 0;
        //main skill
        List<SkillData> skillList = MyAvatarData.SkillData;
        foreach (SkillData skillData in skillList)
        {
            SkillUpContent sContent = HolderManager.m_SkillUpHolder.GetStaticInfo(skillData.SkillUpID);
            if (sContent == null)
                continue;
            if (sContent.SkillType == 1)
                continue;
            leaderRate += sContent.LeaderOdds / 10000f;
        }
        //hole skill
        List<int> jewelSkillList = SingletonObject<SkillManager>.GetInst().JewelSkillUpList;
        foreach (int nSkillUpID in jewelSkillList)
        {
            SkillUpContent sContent = HolderManager.m_SkillUpHolder.GetStaticInfo(nSkillUpID);
            if (sContent == null)
                continue;
            if (sContent.SkillType == 1)
                continue;
            leaderRate += sContent.LeaderOdds / 10000f;
        }
        return leaderRate;
    }

    public double ExtraDropItem()
    {
        // Adds tarot and equipment-special drop bonuses, plus a flat 1 when TotalPayState equals
        // 2.
        double extraAdd = 0;
        extraAdd += SingletonObject<TarotManager>.GetInst().GetTarotAttr(extraAdd, eTarotEffectType.DropNum);
        extraAdd += SingletonObject<ItemManager>.GetInst().EquipSpecialAddDrop();

        extraAdd += this.ForverData.TotalPayState == 2 ? 1 : 0;
        return extraAdd;
    }

    public stCharacterCard GetAvatarCard(Dictionary<int, double> equipAttrDict, PlayerContent pPlayerLoader, ushort wLevel)
    {
        // Writes every derived stat into m_currCharacterCard and returns it, so a fresh card must
        // already be set, as UpdateAvatarCard does. Most stats follow one layering: a base, flat
        // additions from equipment, skills and tarot in that order, percentage parts that each
        // receive the same post-flat value and are summed, and for some stats a final multiplier.
        double baseStrGrow = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BASE_STRENGTH_GROW);
        double baseAgiGrow = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BASE_AGILITY_GROW);
        double baseIntGrow = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BASE_INTELLIGENCE_GROW);

        // Level growth is base + (per-level growth + equipment growth) × (level - 1): Strength
        // [10, 2] with no equipment growth at level 11 gives 10 + 2 × 10 = 30.
        double refStr = pPlayerLoader.Strength[0] + (pPlayerLoader.Strength[1] + baseStrGrow) * (wLevel - 1); //等级对无装备属性的成长影响
        double refAgi = pPlayerLoader.Agility[0] + (pPlayerLoader.Agility[1] + baseAgiGrow) * (wLevel - 1);
        double refInt = pPlayerLoader.Intelligence[0] + (pPlayerLoader.Intelligence[1] + baseIntGrow) * (wLevel - 1);
        //符文增加成长率
        int fuwenGrowRef = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.GrowAttr);
        // Rune growth scales in 1/10000 units: 2000 turns 30 into 36.
        refStr *= 1 + fuwenGrowRef / 10000f;
        refAgi *= 1 + fuwenGrowRef / 10000f;
        refInt *= 1 + fuwenGrowRef / 10000f;
        //遗物卷轴
        int value=SingletonObject<ReliceManager>.GetInst().GetExtraArg(eReliceFullType.BooksDouble);
        // Each stat book adds 2, or 4 when the relic books-double value is 1; 5 strength books
        // take 36 to 46.
        int num=2;
        if(value==1)
        {
            num = 4;
        }
        refStr += MyAvatarData.StrengthBookNum * num; //卷轴增加
        refAgi += MyAvatarData.AgilityBookNum * num;
        refInt += MyAvatarData.IntelligenceBookNum * num;

        ItemManager aItemM = SingletonObject<ItemManager>.GetInst();
        TarotManager tarotM = SingletonObject<TarotManager>.GetInst();
        refStr += aItemM.AddEquipAttr(refStr, equipAttrDict, eEquipAttr.ATTR_STRENGTH); //装备属性sym
        refAgi += aItemM.AddEquipAttr(refAgi, equipAttrDict, eEquipAttr.ATTR_AGILITY);
        refInt += aItemM.AddEquipAttr(refInt, equipAttrDict, eEquipAttr.ATTR_INTELLIGENCE);

        SkillManager aSkillM = SingletonObject<SkillManager>.GetInst();
        Dictionary<int, double> techAttrDict = aSkillM.GetTechAttrDict();
        List<int> unactiveSkillList = new List<int>();
        aSkillM.GetAllUnactiveSkill(ref unactiveSkillList);


        refStr += aSkillM.AddtechAttr(refStr, techAttrDict, eTechAttr.TECH_ATTR_STRENGTH_VALUE);
        refAgi += aSkillM.AddtechAttr(refAgi, techAttrDict, eTechAttr.TECH_ATTR_AGILITY_VALUE);
        refInt += aSkillM.AddtechAttr(refInt, techAttrDict, eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);

        refStr += tarotM.GetTarotAttr(refStr, eTarotEffectType.Strength);
        refAgi += tarotM.GetTarotAttr(refAgi, eTarotEffectType.Agility);
        refInt += tarotM.GetTarotAttr(refInt, eTarotEffectType.Intelligence);

        // Equipment, skill and tarot percentage parts all receive the post-flat value, and their
        // results are added together rather than applied one after another.
        double addstrengthpercent = aItemM.AddEquipAttr(refStr, equipAttrDict, eEquipAttr.ATTR_STRENGTH_PERCENT, true); //装备
        double addagilitypercent = aItemM.AddEquipAttr(refAgi, equipAttrDict, eEquipAttr.ATTR_AGILITY_PERCENT, true);
        double addintelligencepercent = aItemM.AddEquipAttr(refInt, equipAttrDict, eEquipAttr.ATTR_INTELLIGENCE_PERCENT, true);


        double __addstrengthpercent = aSkillM.AddtechAttr(refStr, techAttrDict, eTechAttr.TECH_ATTR_STRENGTH_PERCENT, true, false); //技能
        double __addagilitypercent = aSkillM.AddtechAttr(refAgi, techAttrDict, eTechAttr.TECH_ATTR_AGILITY_PERCENT, true, false);
        double __addintelligencepercent = aSkillM.AddtechAttr(refInt, techAttrDict, eTechAttr.TECH_ATTR_INTELLIGENCE_PERCENT, true, false);

        double _addstrengthpercent = tarotM.GetTarotAttr(refStr, eTarotEffectType.Strength, false); //塔罗
        double _addagilitypercent = tarotM.GetTarotAttr(refAgi, eTarotEffectType.Agility, false);
        double _addintelligencepercent = tarotM.GetTarotAttr(refInt, eTarotEffectType.Intelligence, false);

        double sumstrength = refStr + __addstrengthpercent + _addstrengthpercent + addstrengthpercent;
        double sumagility = refAgi + __addagilitypercent + _addagilitypercent + addagilitypercent;
        double sumintelligence = refInt + __addintelligencepercent + _addintelligencepercent + addintelligencepercent;
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_STRENGTH, sumstrength);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_AGILITY, sumagility);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_INTELLIGENCE, sumintelligence);

        // ConvertAttr gets the card by ref, so the three primary stats are read back from it
        // before anything derives from them.
        aSkillM.ConvertAttr(ref m_currCharacterCard, unactiveSkillList);

        sumstrength = m_currCharacterCard.GetAttr(EnumAttr.ATTR_STRENGTH);
        sumagility = m_currCharacterCard.GetAttr(EnumAttr.ATTR_AGILITY);
        sumintelligence = m_currCharacterCard.GetAttr(EnumAttr.ATTR_INTELLIGENCE);

        // CountTechByAttr gets techAttrDict by ref with the final primary stats, and every skill
        // lookup below uses that dictionary, so it has to run before the caps and derived stats.
        aSkillM.CountTechByAttr(unactiveSkillList, ref techAttrDict, sumstrength, sumagility, sumintelligence);

        //create new variable
        double maxDodge = 0.3f;
        double maxCritRate = 0.3f;
        double maxDamageReducy = 0.25f;
        double maxLifeSteal = 0.05f;
        double maxCDReduce = 0.3f;
        double maxMoveSpeed = 2;
        double maxHitBack = 1;
        double maxAttackSpeed = 2.5f;
        double maxExtraLevel = 100;
        double maxExtraSkillLevel = 50;
        double maxBook = 1000;

        // Caps start from fixed bases and only skill bonuses raise them; the extra-level and
        // extra-skill-level caps stay at 100 and 50.
        maxDodge += aSkillM.AddtechAttr(maxDodge, techAttrDict, eTechAttr.TECH_ATTR_MAX_DODGE_PERCENT, true, true);
        maxCritRate += aSkillM.AddtechAttr(maxCritRate, techAttrDict, eTechAttr.TECH_ATTR_MAX_BINGO_PERCENT, true, true);
        maxDamageReducy += aSkillM.AddtechAttr(maxDamageReducy, techAttrDict, eTechAttr.TECH_ATTR_MAX_DAMAGE_REDUCE_PERCENT, true, true);
        maxLifeSteal += aSkillM.AddtechAttr(maxLifeSteal, techAttrDict, eTechAttr.TECH_ATTR_MAX_SUCK_BLOOD_PERCENT, true, true);
        maxCDReduce += aSkillM.AddtechAttr(maxCDReduce, techAttrDict, eTechAttr.TECH_ATTR_MAX_CD_REDUCE_PERCENT, true, true);
        maxMoveSpeed += aSkillM.AddtechAttr(maxMoveSpeed, techAttrDict, eTechAttr.TECH_ATTR_MAX_MOVE_SPEED_PERCENT, true, true);
        maxHitBack += aSkillM.AddtechAttr(maxHitBack, techAttrDict, eTechAttr.TECH_ATTR_MAX_DAMAGE_BACK_PERCENT, true, true);
        maxAttackSpeed += aSkillM.AddtechAttr(maxAttackSpeed, techAttrDict, eTechAttr.TECH_ATTR_MAX_ATTACK_SPEED_PERCENT, true, true);
        // The book cap is called without the percentage flags used for the other caps.
        maxBook += aSkillM.AddtechAttr(maxBook, techAttrDict, eTechAttr.TECH_ATTR_MAX_BOOK_NUM);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_DODGE, maxDodge);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_BINGO, maxCritRate);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE, maxDamageReducy);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD, maxLifeSteal);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_CD_REDUCE, maxCDReduce);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_MOVE_SPEED, maxMoveSpeed);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_BACK, maxHitBack);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_ATTACK_SPEED, maxAttackSpeed);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_EXTRA_LEVEL, maxExtraLevel);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_EXTRA_SKILL_LEVEL, maxExtraSkillLevel);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_BOOK_NUM, maxBook);
        //end

        double hpRef = pPlayerLoader.Hp + sumstrength * 4; //力量 体力
        double mpRef = pPlayerLoader.Mp + sumintelligence * 5; //精神 智力
        // Strength gives 4 HP per point and intelligence 5 MP per point; ProtectHpLevel × 200 / 2
        // adds 100 HP per level, so level 3 adds 300.
        hpRef += ForverData.ProtectHpLevel * 200/2;
        hpRef += aItemM.AddEquipAttr(hpRef, equipAttrDict, eEquipAttr.ATTR_MAXHP);
        hpRef += aSkillM.AddtechAttr(hpRef, techAttrDict, eTechAttr.TECH_ATTR_MAXHP_VALUE);
        mpRef += aItemM.AddEquipAttr(mpRef, equipAttrDict, eEquipAttr.ATTR_MAXMP);
        mpRef += aSkillM.AddtechAttr(mpRef, techAttrDict, eTechAttr.TECH_ATTR_MAXMP_VALUE);

        double addhppercent = aItemM.AddEquipAttr(hpRef, equipAttrDict, eEquipAttr.ATTR_MAXHP_PERCENT, true);
        double addmppercent = aItemM.AddEquipAttr(mpRef, equipAttrDict, eEquipAttr.ATTR_MAXMP_PERCENT, true);

        double __addhppercent = aSkillM.AddtechAttr(hpRef, techAttrDict, eTechAttr.TECH_ATTR_MAXHP_PERCENT, true, false); //技能
        double __addmppercent = aSkillM.AddtechAttr(mpRef, techAttrDict, eTechAttr.TECH_ATTR_MAXMP_PERCENT, true, false);

        double maxhp = hpRef + addhppercent + __addhppercent;
        double maxmp = mpRef + addmppercent + __addmppercent;
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAXHP, maxhp);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAXMP, maxmp);

        double atkRef = 0;
        double defRef = 0;

        // MainAttr picks which primary stat feeds attack: 1 strength, 2 agility, 3 intelligence, 4
        // all three summed; any other value leaves the attack base at 0, without even the config
        // Attack.
        if (pPlayerLoader.MainAttr == 1)
            atkRef = pPlayerLoader.Attack + sumstrength;

        else if (pPlayerLoader.MainAttr == 2)
            atkRef = pPlayerLoader.Attack + sumagility;

        else if (pPlayerLoader.MainAttr == 3)
            atkRef = pPlayerLoader.Attack + sumintelligence;
        else if (pPlayerLoader.MainAttr == 4)
        {
            atkRef = pPlayerLoader.Attack + sumstrength + sumagility + sumintelligence;
        }

        // Each agility point adds 0.2 defence, and ProtectDefenceLevel × 6 / 2 adds 3 per level.
        defRef = pPlayerLoader.Defence + sumagility * 0.2f;
        defRef += ForverData.ProtectDefenceLevel * 6/2;//永久护盾的攻防
        atkRef += aItemM.AddEquipAttr(atkRef, equipAttrDict, eEquipAttr.ATTR_ATTACK);
        defRef += aItemM.AddEquipAttr(defRef, equipAttrDict, eEquipAttr.ATTR_DEFENSE);

        atkRef += aSkillM.AddtechAttr(atkRef, techAttrDict, eTechAttr.TECH_ATTR_ATTACK_VALUE);
        defRef += aSkillM.AddtechAttr(defRef, techAttrDict, eTechAttr.TECH_ATTR_DEFENCE_VALUE);

        atkRef += tarotM.GetTarotAttr(atkRef, eTarotEffectType.Attack);
        defRef += tarotM.GetTarotAttr(defRef, eTarotEffectType.Defence);

        double addatkpercent = aItemM.AddEquipAttr(atkRef, equipAttrDict, eEquipAttr.ATTR_ATTACK_PERCENT, true);
        double adddefpercent = aItemM.AddEquipAttr(defRef, equipAttrDict, eEquipAttr.ATTR_DEFENCE_PERCENT, true);

        double __addatkpercent = aSkillM.AddtechAttr(atkRef, techAttrDict, eTechAttr.TECH_ATTR_ATTACK_PERCENT, true, false);
        double __adddefpercent = aSkillM.AddtechAttr(defRef, techAttrDict, eTechAttr.TECH_ATTR_DEFENCE_PERCENT, true, false);

        double _addatkpercent = tarotM.GetTarotAttr(atkRef, eTarotEffectType.Attack, false);
        double _adddefpercent = tarotM.GetTarotAttr(defRef, eTarotEffectType.Defence, false);

        double atk = atkRef + __addatkpercent + _addatkpercent + addatkpercent;
        // The final attack percentage multiplies the summed attack: if that call yields 0.1, an
        // attack of 1000 becomes 1100. Defence below gets the same treatment.
        atk *= (1 + aSkillM.AddtechAttr(atk, techAttrDict, eTechAttr.TECH_ATTR_FINAL_ATTACK_PERCENT, true, true)); //final
        double def = defRef + __adddefpercent + _adddefpercent + adddefpercent;
        def *= (1 + aSkillM.AddtechAttr(def, techAttrDict, eTechAttr.TECH_ATTR_FINAL_DEFENCE_PERCENT, true, true));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ATTACK, atk);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DEFENSE, def);

        // Crit starts at 0.05 chance and 0.5 bonus damage before equipment, skills and tarot;
        // dodge and hit rate start at 0.
        double critRef = 0.05;
        double critPer = 0.5f;
        double dodgeRef = 0.0f;
        double hitrateRef = 0.0f;

        critRef += aItemM.AddEquipAttr(critRef, equipAttrDict, eEquipAttr.ATTR_CRITRATE);
        critPer += aItemM.AddEquipAttr(critPer, equipAttrDict, eEquipAttr.ATTR_CRITHURT);
        dodgeRef += aItemM.AddEquipAttr(dodgeRef, equipAttrDict, eEquipAttr.ATTR_DODGERATE);

        critRef += aSkillM.AddtechAttr(critRef, techAttrDict, eTechAttr.TECH_ATTR_BINGO_PERCENT, true, true);
        critPer += aSkillM.AddtechAttr(critPer, techAttrDict, eTechAttr.TECH_ATTR_BINGO_DAMAGE_PERCENT, true, true);
        dodgeRef += aSkillM.AddtechAttr(dodgeRef, techAttrDict, eTechAttr.TECH_ATTR_DODGE_PERCENT, true, true);
        hitrateRef += aSkillM.AddtechAttr(hitrateRef, techAttrDict, eTechAttr.TECH_ATTR_HITRATE_PERCENT, true, true);

        critRef += tarotM.GetTarotAttr(critRef, eTarotEffectType.Binggo);
        critPer += tarotM.GetTarotAttr(critPer, eTarotEffectType.BinggoDamage);
        dodgeRef += tarotM.GetTarotAttr(dodgeRef, eTarotEffectType.Dodge);

        double _critRef = tarotM.GetTarotAttr(critRef, eTarotEffectType.Binggo, false);
        double _critPer = tarotM.GetTarotAttr(critPer, eTarotEffectType.BinggoDamage, false);
        double _dodgeRef = tarotM.GetTarotAttr(dodgeRef, eTarotEffectType.Dodge, false);

        // Crit damage gets a final multiplier after tarot, in the same way as attack.
        double crithurt = (critPer + _critPer) * (1 + aSkillM.AddtechAttr(critPer + _critPer, techAttrDict, eTechAttr.TECH_ATTR_FINALE_BINGO_DAMAGE_PERCENT, true, true));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HITRATE, hitrateRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CRITRATE, critRef + _critRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CRITHURT, crithurt);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DODGERATE, dodgeRef + _dodgeRef);

        double speedRef = 1f; //移动速度
        // Agility speeds attacks at 0.00001 per point, so 10000 agility gives 1.1.
        double attackspeedRef = 1f + sumagility * 0.00001f; //攻击速度

        speedRef += aItemM.AddEquipAttr(speedRef, equipAttrDict, eEquipAttr.ATTR_SPEED);
        attackspeedRef += aItemM.AddEquipAttr(attackspeedRef, equipAttrDict, eEquipAttr.ATTR_ATTACKSPEED);

        speedRef += aSkillM.AddtechAttr(speedRef, techAttrDict, eTechAttr.TECH_ATTR_MOVESPEED_PERCENT, true, true);
        attackspeedRef += aSkillM.AddtechAttr(attackspeedRef, techAttrDict, eTechAttr.TECH_ATTR_ATTACKSPEED_PERCENT, true, true);
        speedRef += tarotM.GetTarotAttr(speedRef, eTarotEffectType.MoveSpeed);
        attackspeedRef += tarotM.GetTarotAttr(attackspeedRef, eTarotEffectType.AttackSpeed);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SPEED, speedRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ATTACKSPEED, attackspeedRef);

        // Regen starts at 1 plus 0.1 per strength and 0.05 per intelligence, plus one per
        // ProtectHpRateLevel; the skill and equipment percentage regen parts are based on the
        // maximum HP or MP computed above.
        double hpResumeRef = 1 + sumstrength * 0.1f; //生命恢复
        double mpResumeRef = 1 + sumintelligence * 0.05f; //魔法恢复
        hpResumeRef += ForverData.ProtectHpRateLevel *2/2;
        hpResumeRef += aItemM.AddEquipAttr(hpResumeRef, equipAttrDict, eEquipAttr.ATTR_HPRECOVER);
        mpResumeRef += aItemM.AddEquipAttr(mpResumeRef, equipAttrDict, eEquipAttr.ATTR_MPRECOVER);
        hpResumeRef += aSkillM.AddtechAttr(hpResumeRef, techAttrDict, eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
        hpResumeRef += aSkillM.AddtechAttr(maxhp, techAttrDict, eTechAttr.TECH_ATTR_HPSECONDRATE_PERCENT, true, false);
        mpResumeRef += aSkillM.AddtechAttr(mpResumeRef, techAttrDict, eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE);
        mpResumeRef += aSkillM.AddtechAttr(maxmp, techAttrDict, eTechAttr.TECH_ATTR_MPSECONDRATE_PERCENT, true, false);
        hpResumeRef += tarotM.GetTarotAttr(hpResumeRef, eTarotEffectType.HpRecover);
        mpResumeRef += tarotM.GetTarotAttr(mpResumeRef, eTarotEffectType.MpRecover);

        double hpResumeRate = aItemM.AddEquipAttr(maxhp, equipAttrDict, eEquipAttr.ATTR_HPRECOVER_PERCENT, true);
        double mpResumeRate = aItemM.AddEquipAttr(maxmp, equipAttrDict, eEquipAttr.ATTR_MPRECOVER_PERCENT, true);
        hpResumeRef += hpResumeRate;
        mpResumeRef += mpResumeRate;

        double _hpResumeRef = tarotM.GetTarotAttr(hpResumeRef, eTarotEffectType.HpRecover, false);
        double _mpResumeRef = tarotM.GetTarotAttr(mpResumeRef, eTarotEffectType.MpRecover, false);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HPRECOVER_VALUE, hpResumeRef + _hpResumeRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MPRECOVER_VALUE, mpResumeRef + _mpResumeRef);

        double damageReduceRef = 0f;
        double damageAddRef = 0f;
        double damageBackRef = 0f;

        damageReduceRef += aItemM.AddEquipAttr(damageReduceRef, equipAttrDict, eEquipAttr.ATTR_HURTREDUCE);
        damageAddRef += aItemM.AddEquipAttr(damageAddRef, equipAttrDict, eEquipAttr.ATTR_HURTADD);
        damageBackRef += aItemM.AddEquipAttr(damageBackRef, equipAttrDict, eEquipAttr.ATTR_DAMAGERETURN);

        damageReduceRef += aSkillM.AddtechAttr(damageReduceRef, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_REDUCE_PERCENT, true, true);
        damageAddRef += aSkillM.AddtechAttr(damageAddRef, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_ADD_PERCENT, true, true);
        damageBackRef += aSkillM.AddtechAttr(damageBackRef, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_BACK_PERCENT, true, true);

        damageReduceRef += tarotM.GetTarotAttr(damageReduceRef, eTarotEffectType.HurtReduce);
        damageAddRef += tarotM.GetTarotAttr(damageAddRef, eTarotEffectType.HurtAdd);
        damageBackRef += tarotM.GetTarotAttr(damageBackRef, eTarotEffectType.DamageReturn);

        double _damageReduceRef = tarotM.GetTarotAttr(damageReduceRef, eTarotEffectType.HurtReduce, false);
        double _damageAddRef = tarotM.GetTarotAttr(damageAddRef, eTarotEffectType.HurtAdd, false);
        double _damageBackRef = tarotM.GetTarotAttr(damageBackRef, eTarotEffectType.DamageReturn, false);

        // Damage-add gets a final multiplier, while damage reduction and damage return are plain
        // sums.
        double hurtAdd = (damageAddRef + _damageAddRef) * (1 + aSkillM.AddtechAttr(damageAddRef + _damageAddRef, techAttrDict, eTechAttr.TECH_ATTR_FINAL_DAMAGE_ADD_PERCENT, true, true));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HURTREDUCE, damageReduceRef + _damageReduceRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_HURTADD, hurtAdd);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DAMAGERETURN, damageBackRef + _damageBackRef);

        double sucBloodRef = 0;
        double cdReduceRef = 0;
        double luckRef = 0;

        sucBloodRef += aItemM.AddEquipAttr(sucBloodRef, equipAttrDict, eEquipAttr.ATTR_SUCKBLOOD);
        cdReduceRef += aItemM.AddEquipAttr(cdReduceRef, equipAttrDict, eEquipAttr.ATTR_CD_REDUCE);
        luckRef += aItemM.AddEquipAttr(luckRef, equipAttrDict, eEquipAttr.ATTR_LUCK);

        sucBloodRef += aSkillM.AddtechAttr(sucBloodRef, techAttrDict, eTechAttr.TECH_ATTR_SUCK_BLOOD_PERCENT, true, true);
        cdReduceRef += aSkillM.AddtechAttr(cdReduceRef, techAttrDict, eTechAttr.TECH_ATTR_CD_REDUCE_PERCENT, true, true);
        luckRef += aSkillM.AddtechAttr(luckRef, techAttrDict, eTechAttr.TECH_ATTR_LUCK_VALUE);

        sucBloodRef += tarotM.GetTarotAttr(sucBloodRef, eTarotEffectType.SuckBlood);
        cdReduceRef += tarotM.GetTarotAttr(cdReduceRef, eTarotEffectType.CdReduce);
        luckRef += tarotM.GetTarotAttr(luckRef, eTarotEffectType.Lucky);

        double __luckRef= aSkillM.AddtechAttr(luckRef, techAttrDict, eTechAttr.TECH_ATTR_LUCK_PERCENT, true, false);
        double _cdReduceRef = tarotM.GetTarotAttr(cdReduceRef, eTarotEffectType.CdReduce, false);
        double _luckRef = tarotM.GetTarotAttr(luckRef, eTarotEffectType.Lucky, false);

        double luck = luckRef + _luckRef + __luckRef;
        // Luck sums flat, tarot and skill percentage parts, then applies the global luck
        // multiplier.
        luck*=(1 + aSkillM.AddtechAttr(luck, techAttrDict, eTechAttr.TECH_ATTR_GLOBAL_LUCK, true, true));//final
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SUCKBLOOD, sucBloodRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CD_REDUCE, cdReduceRef + _cdReduceRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_LUCK, luck);

        //金币经验加成
        double goldAddRef = 0;
        double expAddRef = 0;
        goldAddRef += SingletonObject<ItemManager>.GetInst().AddEquipAttr(goldAddRef, equipAttrDict, eEquipAttr.ATTR_GETGOLD);
        expAddRef += SingletonObject<ItemManager>.GetInst().AddEquipAttr(expAddRef, equipAttrDict, eEquipAttr.ATTR_GETEXP);

        goldAddRef += aSkillM.AddtechAttr(goldAddRef, techAttrDict, eTechAttr.TECH_ATTR_GETGOLD, true, true);
        expAddRef += aSkillM.AddtechAttr(expAddRef, techAttrDict, eTechAttr.TECH_ATTR_GETEXP, true, true);

        expAddRef += SingletonObject<TarotManager>.GetInst().GetTarotAttr(expAddRef, eTarotEffectType.GetExp);
        goldAddRef += SingletonObject<TarotManager>.GetInst().GetTarotAttr(goldAddRef, eTarotEffectType.GetGold);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_GETGOLD, goldAddRef);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_GETEXP, expAddRef);

        //反元素抗性
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_RENZU_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_RENZU_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_JINGLING_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_JINGLING_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_AIREN_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_AIREN_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SHOUREN_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_SHOUREN_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_WANGLING_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_WANGLING_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CHONGZU_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_CHONGZU_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EMO_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_EMO_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_LONGZU_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_LONGZU_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_BIANYI_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BIANYI_REDUCE));
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_KUILEI_REDUCE, SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_KUILEI_REDUCE));

        // Element damage bonuses add equipment and skill parts; the SHENZU bonus below uses skills
        // only and the random all-element bonus uses equipment only.
        double attr_Renzu = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_RENZU_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_RENZU_DAMAGE, true, true);
        double attr_Jingling = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_JINGLING_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_JINGLING_DAMAGE, true, true);
        double attr_Airen = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_AIREN_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_AIREN_DAMAGE, true, true);
        double attr_Shouren = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_SHOUREN_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_SHOUREN_DAMAGE, true, true);
        double attr_Wangling = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_WANGLING_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_WANGLING_DAMAGE, true, true);
        double attr_Chongzu = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_CHONGZU_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_CHONGZU_DAMAGE, true, true);
        double attr_Emo = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_EMO_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_EMO_DAMAGE, true, true);
        double attr_Longzu = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_LONGZU_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_LONGZU_DAMAGE, true, true);
        double attr_Bianyi = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_BIANYI_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_BIANYI_DAMAGE, true, true);
        double attr_Kuilei = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_KUILEI_ADD) + aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_KUILEI_DAMAGE, true, true);
        double attr_Shenzu = aSkillM.AddtechAttr(0, techAttrDict, eTechAttr.TECH_ATTR_SHENZU_DAMAGE, true, true);
        double attr_PhypleAll = SingletonObject<ItemManager>.GetInst().AddEquipAttr(0, equipAttrDict, eEquipAttr.ATTR_PHYPLE_ALL_ADD); //各种属性增加伤害随机加成

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_RENZU_ADD, attr_Renzu);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_JINGLING_ADD, attr_Jingling);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_AIREN_ADD, attr_Airen);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SHOUREN_ADD, attr_Shouren);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_WANGLING_ADD, attr_Wangling);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_CHONGZU_ADD, attr_Chongzu);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EMO_ADD, attr_Emo);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_LONGZU_ADD, attr_Longzu);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_BIANYI_ADD, attr_Bianyi);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_KUILEI_ADD, attr_Kuilei);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_SHENZU_ADD, attr_Shenzu);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_PHYPLE_ALL_ADD, attr_PhypleAll);

        double armourPercent = 0;
        double armourThroughPercent = 0;


        armourPercent = aSkillM.AddtechAttr(armourPercent, techAttrDict, eTechAttr.TECH_ATTR_ARMOR_THROUGH_PERCENT, true, true);
        armourThroughPercent = aSkillM.AddtechAttr(armourThroughPercent, techAttrDict, eTechAttr.TECH_ATTR_ARMOR_THROUGH_VALUE);


        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT, armourPercent);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ARMOR_THROUGH_VALUE, armourThroughPercent);

        double attr_ProjectileDamageReduce = 0;
        double attr_MeleeDamageReduce = 0;
        attr_ProjectileDamageReduce = aSkillM.AddtechAttr(attr_ProjectileDamageReduce, techAttrDict, eTechAttr.TECH_ATTR_PROJECTILE_DAMAGE_REDUCE, true, true);
        attr_MeleeDamageReduce = aSkillM.AddtechAttr(attr_MeleeDamageReduce, techAttrDict, eTechAttr.TECH_ATTR_MELEE_DAMAGE_RESUCE, true, true);

        m_currCharacterCard.SetAttr(EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE, attr_ProjectileDamageReduce);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MELEE_DAMAGE_RESUCE, attr_MeleeDamageReduce);

        double attr_MaxReceiveDamage = 0;
        attr_MaxReceiveDamage = aSkillM.AddtechAttr(attr_MaxReceiveDamage, techAttrDict, eTechAttr.TECH_ATTR_MAX_RECEIVE_DAMAGE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_MAX_RECEIVE_DAMAGE, attr_MaxReceiveDamage);

        double attr_FixedReceiveDamage = 0;
        attr_FixedReceiveDamage = aSkillM.AddtechAttr(attr_FixedReceiveDamage, techAttrDict, eTechAttr.TECH_ATTR_FIX_DAMAGE_RESUCE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE, attr_FixedReceiveDamage);

        double attr_FixDamage = 0;
        attr_FixDamage = aSkillM.AddtechAttr(attr_FixDamage, techAttrDict, eTechAttr.TECH_ATTR_FIX_DAMAGE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_FIX_DAMAGE, attr_FixDamage);

        //damage immune rate
        double attr_DamageImmuneRate = 0;
        attr_DamageImmuneRate = aSkillM.AddtechAttr(attr_DamageImmuneRate, techAttrDict, eTechAttr.TECH_ATTR_DAMAGE_IMMUNE_RATE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DAMAGE_IMMUNE_RATE, attr_DamageImmuneRate);

        // AddGold, AddDiamond and AddRedDiamond read these discounts when spending, so a change
        // here reaches prices only after the next card rebuild.
        double attr_GoldReduce = 0;
        attr_GoldReduce = aSkillM.AddtechAttr(attr_GoldReduce, techAttrDict, eTechAttr.TECH_ATTR_GOLD_REDUCE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_GOLD_REDUCE, attr_GoldReduce);

        double attr_DiamondReduce = 0;
        attr_DiamondReduce = aSkillM.AddtechAttr(attr_DiamondReduce, techAttrDict, eTechAttr.TECH_ATTR_DIAMOND_REDUCE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_DIAMOND_REDUCE, attr_DiamondReduce);
        double attr_RedDiamondReduce = 0;
        attr_RedDiamondReduce = aSkillM.AddtechAttr(attr_RedDiamondReduce, techAttrDict, eTechAttr.TECH_ATTR_RED_DIAMOND_REDUCE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_RED_DIAMOND_REDUCE, attr_RedDiamondReduce);

        double attr_ItemReduce = 0;
        attr_ItemReduce = aSkillM.AddtechAttr(attr_ItemReduce, techAttrDict, eTechAttr.TECH_ATTR_ITEM_REDUCE, true, true);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_ITEM_REDUCE, attr_ItemReduce);






        // Extra level values are copied straight from the hero record.
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EXTRA_LEVEL, MyAvatarData.ExtraLevel);
        m_currCharacterCard.SetAttr(EnumAttr.ATTR_EXTRA_SKILL_LEVEL, MyAvatarData.ExtraSkillLevel);

        // ConvertAttr runs again on the finished card, after the call that adjusted the primary
        // stats.
        aSkillM.ConvertAttr(ref m_currCharacterCard, unactiveSkillList);
        return m_currCharacterCard;
    }

    public static string GetGameDataString(string src, eGameDataType type)
    {
        // Builds a storage key from the source key, the lower-cased enum name and the next
        // GameDataIndex; the pre-increment advances the counter first, so source "k", HeroData and
        // index 41 give "k_herodata_42" and leave the index at 42.
        return src + "_" + type.ToString().ToLower() + "_" + ++SingletonObject<AvatarDataManager>.GetInst().ForverData.GameDataIndex;
    }

    public void SetCurrMapAttr(ItemData data)
    {
        // Accepts a map item only when it is not equipment (ID / 10000000 is not 3), has item
        // config and its ExtraArg names a skill-up entry; a rejected item returns with every map
        // field unchanged.
        if (data == null)
        {
            return;
        }
        int id = data.ItemID;
        if (id / 10000000 == 3)
        {
            return;
        }
        ItemContent itemInfo = HolderManager.m_ItemHolder.GetStaticInfo(id);
        if (itemInfo == null)
        {
            return;
        }
        SkillUpContent obj = HolderManager.m_SkillUpHolder.GetStaticInfo(itemInfo.ExtraArg);
        if (obj == null)
        {
            return;
        }
        if (CurrPhypleMapData == null)
            CurrPhypleMapData = new Dictionary<int, double>();
        else
            CurrPhypleMapData.Clear();

        CurrPhypleDoubleBoss = false;
        for (int i = 0, icount = data.ItemAttrCount; i < icount; i++)
        {
            ItemAttr itemAttr = data.GetItemAttr(i);
            // A repeated attribute key keeps its first value; the boss check stops looking once
            // one attribute's MapBuff has AttrType 101.
            if (CurrPhypleMapData.ContainsKey(itemAttr.Key))
            {
                continue;
            }
            CurrPhypleMapData.Add(itemAttr.Key, itemAttr.Value);
            if (!CurrPhypleDoubleBoss)
            {
                MapBuffContent mapBuff = HolderManager.m_MapBuffHolder.GetStaticInfo(itemAttr.Key);
                if (mapBuff != null && mapBuff.AttrType == 101)
                {
                    CurrPhypleDoubleBoss = true;
                }
            }
        }
        CurrPhypleMapItemID = id;
        // The tarot bonus is scaled to 1/10000 units to match SpaceEventOdds; Random.Range with
        // int bounds returns 0 to 9999, so the chance is (odds + bonus) / 10000, and 500 + 0.05 ×
        // 10000 = 1000 gives 10%.
        double spaceEventBonus = SingletonObject<TarotManager>.GetInst().GetTarotAttr(0, eTarotEffectType.SpaceEvent) * 10000;
        if (UnityEngine.Random.Range(0, 10000) < CDNData.SpaceEventOdds + spaceEventBonus)
        {
            ExistSpaceCrack = true;
            // Each crack adds one to the trusteeship event count; the merchant roll happens only
            // inside a crack, so its overall chance is the product of both odds.
            SingletonObject<MapTrusteeshipManager>.GetInst().SpaceEventNum++;
            if (UnityEngine.Random.Range(0, 10000) < CDNData.SpaceShopOdds)
            {
                ExistSpaceBusinessman = true;
            }
            else
            {
                ExistSpaceBusinessman = false;
            }
        }
        else
        {
            ExistSpaceCrack = false;
            ExistSpaceBusinessman = false;
        }
    }

    public int GetTowerBuyPrice()
    {
        // The price doubles with each tower purchase already made, 100 × 2^TowerBuyNum, so 0
        // purchases give 100 and 3 give 800; the float result is truncated to int.
        int num = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum;
        int price = (int)(100f * Mathf.Pow(2f, num));
        return price;
    }
}
