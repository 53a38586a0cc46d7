/// <summary>
/// Holds a character's combat and economy attributes in a nested record. When built with encryption
/// on, it keeps a second record in which each written value is paired with a copy produced by
/// Common.EncryptNumber under two keys read from LoginInit. SetAttr writes the plain value,
/// clamping many attributes from above first, and also writes the paired copy. GetAttr passes the
/// pair to Common.IsNumberAccordFormula and, if that returns false, overwrites the plain value with
/// a fixed fallback of 0 or 1 before returning it. The cap attributes, such as maximum dodge, are
/// stored only in the plain record and are returned unchecked. The + operator builds a fresh card
/// by copying the left operand's caps first and then summing the other attributes through SetAttr,
/// so capped sums are clamped against limits already in place.
/// </summary>
public struct stCharacterCard {
	/// <summary>
	/// Flat record of every attribute. The card holds two instances of it with the same field
	/// names: one with plain values and one with the paired copies. The fields mix double, long,
	/// int and float, so SetAttr narrows its double argument to each field's type; for example,
	/// 12.7 written to nStrength is stored as 12.
	/// </summary>
	struct stCharacterAttr
	{
		/// <summary>
		/// Attack and defence are doubles, so SetAttr stores them without narrowing. When the pair
		/// check fails, GetAttr resets each to 1.
		/// </summary>
		public double nAttack;
		public double nDefence;
		/// <summary>
		/// Written through a long cast, so 1500.9 is stored as 1500. The paired copy is cast to
		/// long as well.
		/// </summary>
		public long nMaxHp;
		public long nMaxMp;
		/// <summary>
		/// Core stats held as int and truncated on write. A failed check resets each to 1.
		/// </summary>
		public int nStrength;
		public int nAgility;
		public int nIntelligence;
		/// <summary>
		/// Hit, dodge and crit rate fall back to 0 on a failed check, while many other fields fall
		/// back to 1. SetAttr clamps dodge to fMaxDodge and crit rate to fMaxBingo; hit rate has no
		/// ceiling.
		/// </summary>
		public float fHitRateAddition;
		public float fDodgeAddition;
		public float fBingoAddition;
		/// <summary>
		/// Crit damage has no ceiling in SetAttr and falls back to 1 on a failed check.
		/// </summary>
		public float fBingoDamage;
		/// <summary>
		/// Move speed and walk speed are both clamped by the single cap fMaxMoveSpeed, so changing
		/// that cap moves the ceiling for both.
		/// </summary>
		public float fMoveSpeed;
        public float fWalkSpeed;
		/// <summary>
		/// Recovery amounts are stored as long, so a per-second value of 3.8 is kept as 3. Neither
		/// has a ceiling.
		/// </summary>
		public long nSecondHpRate;
		public long nSecondMpRate;
		/// <summary>
		/// Clamped by fMaxDamageReduce, which is itself held at or below 0.99. A requested 1.2
		/// therefore ends at no more than 0.99 and can be lower if the cap is lower.
		/// </summary>
		public float fDamageReduce;
		public float fDamagePromote;
		/// <summary>
		/// Life steal, reflection, attack speed and cooldown reduction are each clamped in SetAttr
		/// by a matching cap field further down. All of them fall back to 1 on a failed check.
		/// </summary>
		public float fLifeSteal;
		public float fDamageReflex;
		public float fChangeAtkSpeed;
		public float fCDReduce;
		/// <summary>
		/// Luck is truncated to int and has no ceiling.
		/// </summary>
		public int nLuck;
		/// <summary>
		/// Gold and experience gains have no ceiling and fall back to 1 on a failed check.
		/// </summary>
		public float fGetGold;
		public float fGetExp;

        //2014-8-4
        public float fArmorThroughPercent;          //穿透固定防御力百分比
        /// <summary>
        /// Declared float, but SetAttr writes it through an int cast, so 7.6 is stored as 7. The
        /// percentage field above is capped at 0.99.
        /// </summary>
        public float fArmorThroughValue;            //穿透固定防御力
        /// <summary>
        /// Projectile reduction, melee reduction and the maximum-damage ratio are each capped at
        /// 1.0 in SetAttr and fall back to 0 on a failed check.
        /// </summary>
        public float fProjectileDamageReduce;       //远程伤害减免
        public float fMeleeDamageResuce;            //近战伤害减免
        public float fMaxDamage;                    //最大伤害承受比例    

        //2014-9-22   开始减伤词条
        public float fFixDamageReduce;              //固定伤害减免
        /// <summary>
        /// This value has no ceiling. The two fields around it are capped at 0.99, and all three
        /// fall back to 0.
        /// </summary>
        public float fFixDamage;                    //固定伤害减免具体消减值
        public float fDamageImmuneRate;             //伤害无视概率
        //2015-3-23  最大属性上限
        public float fMaxDodge;                    //角色闪避最大值
        /// <summary>
        /// The crit cap is limited to 1.0 and the cooldown cap to 1.0. The dodge and
        /// damage-reduction caps are limited to 0.99.
        /// </summary>
        public float fMaxBingo;                    //角色暴击最大值  
        public float fMaxDamageReduce;              //角色减伤最大值  
        /// <summary>
        /// Life steal, reflection, move speed and attack speed caps accept any value, because
        /// SetAttr applies no constant ceiling to them.
        /// </summary>
        public float fMaxSuckBlood;                //角色吸血最大值  
        public float fMaxCDReduce;                 //角色CD减少最大值  
        public float fMaxMoveSpeed;                //角色移动速度最大值  
        public float fMaxDamageBack;               //角色伤害反射最大值  
        public float fMaxAttackSpeed;              //角色攻击速度最大值  

        /// <summary>
        /// Unlike the caps above, these three are paired and checked like ordinary stats, and a
        /// failed check resets each to 1. The + operator does not combine them or the two
        /// extra-level fields, so a summed card holds 0 for all five.
        /// </summary>
        public int extraMaxLevel;           //额外能力最大值
        public int extraMaxSkillLevel;      //额外技能等级最大值   
        public int maxBookNum;              //角色书页的最大数量

        //2015-7-30 
        public float	fRenzuReduce;			//忍族伤害减免
        public float	fJinglingReduce;		//精灵种族伤害减免
        public float	fAirenReduce;			//哀人种族伤害减免
        public float	fShourenReduce;		    //兽人种族伤害减免
        public float	fWanglingReduce;		//亡灵种族伤害减免
        public float	fChongzuReduce;		    //虫族种族伤害减免
        public float	fEmoReduce;			    //恶魔种族伤害减免
        public float	fLongzuReduce;		    //龙族种族伤害减免
        public float	fBianyiReduce;		    //变异种族伤害减免
        public float	fKuileiReduce;		    //傀儡种族伤害减免

        /// <summary>
        /// Race damage additions have no ceiling and fall back to 1 on a failed check.
        /// </summary>
        public float	fRenzuAdd;			    //忍族伤害增加
        public float	fJinglingAdd;		    //精灵种族伤害增加
        public float	fAirenAdd;			    //哀人种族伤害增加
        public float	fShourenAdd;		    //兽人种族伤害增加
        public float	fWanglingAdd;		    //亡灵种族伤害增加
        public float	fChongzuAdd;		    //虫族种族伤害增加
        public float	fEmoAdd;			    //恶魔种族伤害增加
        public float	fLongzuAdd;		        //龙族种族伤害增加
        public float	fBianyiAdd;		        //变异种族伤害增加
        public float	fKuileiAdd;		        //傀儡种族伤害增加
        public float	fShenzuAdd;		        //神族种族伤害增加
        /// <summary>
        /// Summed by the + operator with no ceiling; falls back to 1.
        /// </summary>
        public float	fAllPhypleAdd;			//所有物免增加

        /*2015-7-18 额外能力*/
        public int extraLevel;          //额外的能力数量
        public int extraSkillLevel;     //额外技能等级

        /*2015-10-13*/
        public int     totalSkillLevel;           //技能总等级

        /// <summary>
        /// Held as a double, but SetAttr caps it at 1.0 and passes it through a float cast before
        /// storing. It falls back to 0.
        /// </summary>
        public double tarotUp;     //塔罗牌加成

        // 2015-10-21 特权卡不同类型的上限
        public float fGoldReduce;      //免金币
        public float fDiamondReduce;   //免金币塔主币产出
        public float fRedDiamondReduce;    //免金币塔红币产出
        public float fItemReduce;      //免道具产出
    }

    /// <summary>
    /// Plain values that GetAttr returns. GetAttr may overwrite one of them with a fallback when
    /// its pair check fails, so a read can change this card's state.
    /// </summary>
    stCharacterAttr m_orignCard;
    /// <summary>
    /// For each checked field, holds Common.EncryptNumber of the value last written, narrowed to
    /// the field type. It is written only when bEncrypt is set, so it keeps its initial zeros
    /// otherwise.
    /// </summary>
    stCharacterAttr m_encryptCard;
    
    /// <summary>
    /// Fixed at construction. When false, SetAttr writes no copies and GetAttr runs no checks, so
    /// plain values come back exactly as stored. A card made with the default struct constructor
    /// has this false.
    /// </summary>
    bool bEncrypt;

    /// <summary>
    /// Both records start with every field zero, including the caps. Until the caps are set, each
    /// capped setter clamps positive input down to 0: SetAttr(ATTR_DODGERATE, 0.3) on a fresh card
    /// finds 0.3 greater than fMaxDodge, which is 0, and stores 0.
    /// </summary>
    public stCharacterCard(bool isEncrypt)
    {
        bEncrypt = isEncrypt;
        m_orignCard = new stCharacterAttr();
        m_encryptCard = new stCharacterAttr();
    }

    /// <summary>
    /// The + operator reads this from its left operand to choose the mode of the result.
    /// </summary>
    public bool IsEncrypt() { return bEncrypt; }
    /// <summary>
    /// Returns the plain value for type, widened to double. When bEncrypt is set, it first passes
    /// the plain value, its paired copy and both keys to Common.IsNumberAccordFormula. If that
    /// returns false, it writes a fixed fallback into the plain field and returns the fallback. The
    /// fallback stays until a later SetAttr for that type rewrites both fields. Types not listed
    /// return 0.
    /// </summary>
    public double GetAttr(EnumAttr type)
    {
        // The keys are read on every call. A pair is checked against whatever keys are current at
        // read time, so SetAttr and GetAttr must see the same keys for a stored pair to be checked
        // under the keys it was made with.
        int key1 = LoginInit.GameGuardkey1;
        int key2 = LoginInit.GameGuardkey2;

        switch (type)
        {
            case EnumAttr.ATTR_ATTACK:
                // Every checked case below follows this shape. The check runs only when bEncrypt
                // is set, and the fallback is written into the plain record, not just returned, so
                // the card itself is altered.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nAttack, m_encryptCard.nAttack, key1, key2))
                    m_orignCard.nAttack = 1;
                return m_orignCard.nAttack;
            case EnumAttr.ATTR_DEFENSE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nDefence, m_encryptCard.nDefence, key1, key2))
                    m_orignCard.nDefence = 1;
                return m_orignCard.nDefence;
            case EnumAttr.ATTR_MAXHP:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nMaxHp, m_encryptCard.nMaxHp, key1, key2))
                    m_orignCard.nMaxHp = 1;
                return m_orignCard.nMaxHp;
            case EnumAttr.ATTR_MAXMP:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nMaxMp, m_encryptCard.nMaxMp, key1, key2))
                    m_orignCard.nMaxMp = 1;
                return m_orignCard.nMaxMp;
            case EnumAttr.ATTR_STRENGTH:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nStrength, m_encryptCard.nStrength, key1, key2))
                    m_orignCard.nStrength = 1;
                return m_orignCard.nStrength;
            case EnumAttr.ATTR_AGILITY:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nAgility, m_encryptCard.nAgility, key1, key2))
                    m_orignCard.nAgility = 1;
                return m_orignCard.nAgility;
            case EnumAttr.ATTR_INTELLIGENCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nIntelligence, m_encryptCard.nIntelligence, key1, key2))
                    m_orignCard.nIntelligence = 1;
                return m_orignCard.nIntelligence;
            case EnumAttr.ATTR_HITRATE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fHitRateAddition, m_encryptCard.fHitRateAddition, key1, key2))
                    m_orignCard.fHitRateAddition = 0;
                return m_orignCard.fHitRateAddition;
            case EnumAttr.ATTR_DODGERATE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fDodgeAddition, m_encryptCard.fDodgeAddition, key1, key2))
                    m_orignCard.fDodgeAddition = 0;
                return m_orignCard.fDodgeAddition;
            case EnumAttr.ATTR_CRITRATE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fBingoAddition, m_encryptCard.fBingoAddition, key1, key2))
                    m_orignCard.fBingoAddition = 0;
                return m_orignCard.fBingoAddition;
            case EnumAttr.ATTR_CRITHURT:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fBingoDamage, m_encryptCard.fBingoDamage, key1, key2))
                    m_orignCard.fBingoDamage = 1;
                // From here through the gain fields, the fallback is 1.
                return m_orignCard.fBingoDamage;
            case EnumAttr.ATTR_SPEED:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fMoveSpeed, m_encryptCard.fMoveSpeed, key1, key2))
                    m_orignCard.fMoveSpeed = 1;
                return m_orignCard.fMoveSpeed;
            case EnumAttr.ATTR_WALKSPEED:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fWalkSpeed, m_encryptCard.fWalkSpeed, key1, key2))
                    m_orignCard.fWalkSpeed = 1;
                return m_orignCard.fWalkSpeed;
            case EnumAttr.ATTR_MPRECOVER_VALUE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nSecondMpRate, m_encryptCard.nSecondMpRate, key1, key2))
                    m_orignCard.nSecondMpRate = 1;
                return m_orignCard.nSecondMpRate;
            case EnumAttr.ATTR_HURTREDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fDamageReduce, m_encryptCard.fDamageReduce, key1, key2))
                    m_orignCard.fDamageReduce = 0;
                // Damage reduction falls back to 0, unlike the damage increase just below, which
                // falls back to 1.
                return m_orignCard.fDamageReduce;
            case EnumAttr.ATTR_HURTADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fDamagePromote, m_encryptCard.fDamagePromote, key1, key2))
                    m_orignCard.fDamagePromote = 1;
                return m_orignCard.fDamagePromote;
            case EnumAttr.ATTR_SUCKBLOOD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fLifeSteal, m_encryptCard.fLifeSteal, key1, key2))
                    m_orignCard.fLifeSteal = 1;
                return m_orignCard.fLifeSteal;
            case EnumAttr.ATTR_DAMAGERETURN:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fDamageReflex, m_encryptCard.fDamageReflex, key1, key2))
                    m_orignCard.fDamageReflex = 1;
                return m_orignCard.fDamageReflex;
            case EnumAttr.ATTR_ATTACKSPEED:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fChangeAtkSpeed, m_encryptCard.fChangeAtkSpeed, key1, key2))
                    m_orignCard.fChangeAtkSpeed = 1;
                return m_orignCard.fChangeAtkSpeed;
            case EnumAttr.ATTR_HPRECOVER_VALUE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nSecondHpRate, m_encryptCard.nSecondHpRate, key1, key2))
                    m_orignCard.nSecondHpRate = 1;
                return m_orignCard.nSecondHpRate;
            case EnumAttr.ATTR_CD_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fCDReduce, m_encryptCard.fCDReduce, key1, key2))
                    m_orignCard.fCDReduce = 1;
                return m_orignCard.fCDReduce;
            case EnumAttr.ATTR_LUCK:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.nLuck, m_encryptCard.nLuck, key1, key2))
                    m_orignCard.nLuck = 1;
                return m_orignCard.nLuck;
            case EnumAttr.ATTR_GETGOLD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fGetGold, m_encryptCard.fGetGold, key1, key2))
                    m_orignCard.fGetGold = 1;
                return m_orignCard.fGetGold;
            case EnumAttr.ATTR_GETEXP:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fGetExp, m_encryptCard.fGetExp, key1, key2))
                    m_orignCard.fGetExp = 1;
                return m_orignCard.fGetExp;
            //2014-8-4
            case EnumAttr.ATTR_ARMOR_THROUGH_PERCENT:
                // The five penetration and reduction fields added here all fall back to 0.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fArmorThroughPercent, m_encryptCard.fArmorThroughPercent, key1, key2))
                    m_orignCard.fArmorThroughPercent = 0;
                return m_orignCard.fArmorThroughPercent;
            case EnumAttr.ATTR_ARMOR_THROUGH_VALUE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fArmorThroughValue, m_encryptCard.fArmorThroughValue, key1, key2))
                    m_orignCard.fArmorThroughValue = 0;
                return m_orignCard.fArmorThroughValue;
            case EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fProjectileDamageReduce, m_encryptCard.fProjectileDamageReduce, key1, key2))
                    m_orignCard.fProjectileDamageReduce = 0;
                return m_orignCard.fProjectileDamageReduce;
            case EnumAttr.ATTR_MELEE_DAMAGE_RESUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fMeleeDamageResuce, m_encryptCard.fMeleeDamageResuce, key1, key2))
                    m_orignCard.fMeleeDamageResuce = 0;
                return m_orignCard.fMeleeDamageResuce;
            case EnumAttr.ATTR_MAX_RECEIVE_DAMAGE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fMaxDamage, m_encryptCard.fMaxDamage, key1, key2))
                    m_orignCard.fMaxDamage = 0;
                return m_orignCard.fMaxDamage;

            //最大属性值
            case EnumAttr.ATTR_MAX_DODGE:
                // Caps skip the pair check entirely because SetAttr never writes a paired copy for
                // them. Whatever the plain record holds is returned as is.
                return m_orignCard.fMaxDodge;
            case EnumAttr.ATTR_MAX_BINGO:
                return m_orignCard.fMaxBingo;
            case EnumAttr.ATTR_MAX_DAMAGE_REDUCE:
                return m_orignCard.fMaxDamageReduce;
            case EnumAttr.ATTR_MAX_SUCK_BLOOD:
                return m_orignCard.fMaxSuckBlood;
            case EnumAttr.ATTR_MAX_CD_REDUCE:
                return m_orignCard.fMaxCDReduce;
            case EnumAttr.ATTR_MAX_MOVE_SPEED:
                return m_orignCard.fMaxMoveSpeed;
            case EnumAttr.ATTR_MAX_DAMAGE_BACK:
                return m_orignCard.fMaxDamageBack;
            case EnumAttr.ATTR_MAX_ATTACK_SPEED:
                return m_orignCard.fMaxAttackSpeed;

            /*额外能力*/
            case EnumAttr.ATTR_EXTRA_LEVEL:
                // Extra levels, their maximums and the book count fall back to 1 on a failed
                // check.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.extraLevel, m_encryptCard.extraLevel, key1, key2))
                    m_orignCard.extraLevel = 1;
                return m_orignCard.extraLevel;

            /*额外技能能力*/
            case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.extraSkillLevel, m_encryptCard.extraSkillLevel, key1, key2))
                    m_orignCard.extraSkillLevel = 1;
                return m_orignCard.extraSkillLevel;
            /*额外能力最大值*/
            case EnumAttr.ATTR_MAX_EXTRA_LEVEL:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.extraMaxLevel, m_encryptCard.extraMaxLevel, key1, key2))
                    m_orignCard.extraMaxLevel = 1;
                return m_orignCard.extraMaxLevel;
            /*额外技能等级最大值*/
            case EnumAttr.ATTR_MAX_EXTRA_SKILL_LEVEL:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.extraMaxSkillLevel, m_encryptCard.extraMaxSkillLevel, key1, key2))
                    m_orignCard.extraMaxSkillLevel = 1;
                return m_orignCard.extraMaxSkillLevel;
            /*角色书页的最大数量*/
            case EnumAttr.ATTR_MAX_BOOK_NUM:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.maxBookNum, m_encryptCard.maxBookNum, key1, key2))
                    m_orignCard.maxBookNum = 1;
                return m_orignCard.maxBookNum;

            /*技能加点总数*/
            case EnumAttr.ATTR_TOTAL_SKILL_LEVEL:
                // The total skill level falls back to 0, not 1.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.totalSkillLevel, m_encryptCard.totalSkillLevel, key1, key2))
                    m_orignCard.totalSkillLevel = 0;
                return m_orignCard.totalSkillLevel;

            /* 2015-7-30     种族伤害减免及增加    */
            case EnumAttr.ATTR_RENZU_REDUCE:
                // Each race reduction and race addition below falls back to 1 on a failed check.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fRenzuReduce, m_encryptCard.fRenzuReduce, key1, key2))
                    m_orignCard.fRenzuReduce = 1;
                return m_orignCard.fRenzuReduce;
            case EnumAttr.ATTR_JINGLING_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fJinglingReduce, m_encryptCard.fJinglingReduce, key1, key2))
                    m_orignCard.fJinglingReduce = 1;
                return m_orignCard.fJinglingReduce;
            case EnumAttr.ATTR_AIREN_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fAirenReduce, m_encryptCard.fAirenReduce, key1, key2))
                    m_orignCard.fAirenReduce = 1;
                return m_orignCard.fAirenReduce;
            case EnumAttr.ATTR_SHOUREN_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fShourenReduce, m_encryptCard.fShourenReduce, key1, key2))
                    m_orignCard.fShourenReduce = 1;
                return m_orignCard.fShourenReduce;
            case EnumAttr.ATTR_WANGLING_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fWanglingReduce, m_encryptCard.fWanglingReduce, key1, key2))
                    m_orignCard.fWanglingReduce = 1;
                return m_orignCard.fWanglingReduce;
            case EnumAttr.ATTR_CHONGZU_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fChongzuReduce, m_encryptCard.fChongzuReduce, key1, key2))
                    m_orignCard.fChongzuReduce = 1;
                return m_orignCard.fChongzuReduce;
            case EnumAttr.ATTR_EMO_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fEmoReduce, m_encryptCard.fEmoReduce, key1, key2))
                    m_orignCard.fEmoReduce = 1;
                return m_orignCard.fEmoReduce;
            case EnumAttr.ATTR_LONGZU_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fLongzuReduce, m_encryptCard.fLongzuReduce, key1, key2))
                    m_orignCard.fLongzuReduce = 1;
                return m_orignCard.fLongzuReduce;
            case EnumAttr.ATTR_BIANYI_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fBianyiReduce, m_encryptCard.fBianyiReduce, key1, key2))
                    m_orignCard.fBianyiReduce = 1;
                return m_orignCard.fBianyiReduce;
            case EnumAttr.ATTR_KUILEI_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fKuileiReduce, m_encryptCard.fKuileiReduce, key1, key2))
                    m_orignCard.fKuileiReduce = 1;
                return m_orignCard.fKuileiReduce;


            case EnumAttr.ATTR_RENZU_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fRenzuAdd, m_encryptCard.fRenzuAdd, key1, key2))
                    m_orignCard.fRenzuAdd = 1;
                return m_orignCard.fRenzuAdd;
            case EnumAttr.ATTR_JINGLING_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fJinglingAdd, m_encryptCard.fJinglingAdd, key1, key2))
                    m_orignCard.fJinglingAdd = 1;
                return m_orignCard.fJinglingAdd;
            case EnumAttr.ATTR_AIREN_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fAirenAdd, m_encryptCard.fAirenAdd, key1, key2))
                    m_orignCard.fAirenAdd = 1;
                return m_orignCard.fAirenAdd;
            case EnumAttr.ATTR_SHOUREN_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fShourenAdd, m_encryptCard.fShourenAdd, key1, key2))
                    m_orignCard.fShourenAdd = 1;
                return m_orignCard.fShourenAdd;
            case EnumAttr.ATTR_WANGLING_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fWanglingAdd, m_encryptCard.fWanglingAdd, key1, key2))
                    m_orignCard.fWanglingAdd = 1;
                return m_orignCard.fWanglingAdd;
            case EnumAttr.ATTR_CHONGZU_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fChongzuAdd, m_encryptCard.fChongzuAdd, key1, key2))
                    m_orignCard.fChongzuAdd = 1;
                return m_orignCard.fChongzuAdd;
            case EnumAttr.ATTR_EMO_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fEmoAdd, m_encryptCard.fEmoAdd, key1, key2))
                    m_orignCard.fEmoAdd = 1;
                return m_orignCard.fEmoAdd;
            case EnumAttr.ATTR_LONGZU_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fLongzuAdd, m_encryptCard.fLongzuAdd, key1, key2))
                    m_orignCard.fLongzuAdd = 1;
                return m_orignCard.fLongzuAdd;
            case EnumAttr.ATTR_BIANYI_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fBianyiAdd, m_encryptCard.fBianyiAdd, key1, key2))
                    m_orignCard.fBianyiAdd = 1;
                return m_orignCard.fBianyiAdd;
            case EnumAttr.ATTR_KUILEI_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fKuileiAdd, m_encryptCard.fKuileiAdd, key1, key2))
                    m_orignCard.fKuileiAdd = 1;
                return m_orignCard.fKuileiAdd;

            case EnumAttr.ATTR_SHENZU_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fShenzuAdd, m_encryptCard.fShenzuAdd, key1, key2))
                    m_orignCard.fShenzuAdd = 1;
                return m_orignCard.fShenzuAdd;
            case EnumAttr.ATTR_PHYPLE_ALL_ADD:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fAllPhypleAdd, m_encryptCard.fAllPhypleAdd, key1, key2))
                    m_orignCard.fAllPhypleAdd = 1;
                return m_orignCard.fAllPhypleAdd;

                //    2014-9-22   固定伤害
            case EnumAttr.ATTR_FIX_DAMAGE_REDUCE:
                // The fixed-damage fields and the immunity rate fall back to 0.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fFixDamageReduce, m_encryptCard.fFixDamageReduce, key1, key2))
                    m_orignCard.fFixDamageReduce = 0;
                return m_orignCard.fFixDamageReduce;
            case EnumAttr.ATTR_FIX_DAMAGE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fFixDamage, m_encryptCard.fFixDamage, key1, key2))
                    m_orignCard.fFixDamage = 0;
                return m_orignCard.fFixDamage;
            case EnumAttr.ATTR_DAMAGE_IMMUNE_RATE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fDamageImmuneRate, m_encryptCard.fDamageImmuneRate, key1, key2))
                    m_orignCard.fDamageImmuneRate = 0;
                return m_orignCard.fDamageImmuneRate;
            case EnumAttr.ATTR_TAROT_UP://塔罗牌属性加成
                // The tarot bonus falls back to 0. Its paired copy was stored after a float cast,
                // like the plain value.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.tarotUp, m_encryptCard.tarotUp, key1, key2))
                    m_orignCard.tarotUp = 0;
                return m_orignCard.tarotUp;

                //特权卡
            case EnumAttr.ATTR_GOLD_REDUCE:
                // The four privilege fields fall back to 0.
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fGoldReduce, m_encryptCard.fGoldReduce, key1, key2))
                    m_orignCard.fGoldReduce = 0;
                return m_orignCard.fGoldReduce;
            case EnumAttr.ATTR_DIAMOND_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fDiamondReduce, m_encryptCard.fDiamondReduce, key1, key2))
                    m_orignCard.fDiamondReduce = 0;
                return m_orignCard.fDiamondReduce;
            case EnumAttr.ATTR_RED_DIAMOND_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fRedDiamondReduce, m_encryptCard.fRedDiamondReduce, key1, key2))
                    m_orignCard.fRedDiamondReduce = 0;
                return m_orignCard.fRedDiamondReduce;
            case EnumAttr.ATTR_ITEM_REDUCE:
                if (bEncrypt && !Common.IsNumberAccordFormula(m_orignCard.fItemReduce, m_encryptCard.fItemReduce, key1, key2))
                    m_orignCard.fItemReduce = 0;
                return m_orignCard.fItemReduce;
            default:
                // Unknown or unlisted types read as 0 without touching either record.
                return 0;
        }
    }


    /// <summary>
    /// Narrows value to the field's type and writes it to the plain record. When bEncrypt is set,
    /// it also writes the narrowed result of Common.EncryptNumber on the same value into the paired
    /// record. Many cases first clamp value from above, either to a cap field or to a constant. No
    /// case clamps from below, so negative input is stored as given. Types with no case are
    /// ignored.
    /// </summary>
    public void SetAttr(EnumAttr type, double value)
    {
        // Uses the same key source as GetAttr, read at call time, so a written pair depends on the
        // keys current at the moment of writing.
        int key1 = LoginInit.GameGuardkey1;
        int key2 = LoginInit.GameGuardkey2;
        switch (type)
        {
            case EnumAttr.ATTR_ATTACK:
                // The paired copy is computed from the double argument itself, not from the
                // narrowed value kept in the plain field.
                m_orignCard.nAttack = value;
                if (bEncrypt)
                    m_encryptCard.nAttack = Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_DEFENSE:
                m_orignCard.nDefence = value;
                if (bEncrypt)
                    m_encryptCard.nDefence = Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAXHP:
                // For 1500.9 the plain field gets 1500, while Common.EncryptNumber receives 1500.9
                // and its result is cast to long.
                m_orignCard.nMaxHp = (long)value;
                if (bEncrypt)
                    m_encryptCard.nMaxHp = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAXMP:
                m_orignCard.nMaxMp = (long)value;
                if (bEncrypt)
                    m_encryptCard.nMaxMp = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_STRENGTH:
                m_orignCard.nStrength = (int)value;
                if (bEncrypt)
                    m_encryptCard.nStrength = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_AGILITY:
                m_orignCard.nAgility = (int)value;
                if (bEncrypt)
                    m_encryptCard.nAgility = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_INTELLIGENCE:
                m_orignCard.nIntelligence = (int)value;
                if (bEncrypt)
                    m_encryptCard.nIntelligence = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_HITRATE:
                m_orignCard.fHitRateAddition = (float)value;
                if (bEncrypt)
                    m_encryptCard.fHitRateAddition = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_CRITHURT:
                m_orignCard.fBingoDamage = (float)value;
                if (bEncrypt)
                    m_encryptCard.fBingoDamage = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MPRECOVER_VALUE:
                m_orignCard.nSecondMpRate = (long)value;
                if (bEncrypt)
                    m_encryptCard.nSecondMpRate = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_HURTREDUCE:
                // The clamp rewrites value before both writes, so the plain field and its paired
                // copy describe the same clamped number. With fMaxDamageReduce at 0.6, an input of
                // 0.75 is stored as 0.6. The cap is read now, not at read time, so changing the
                // cap later does not re-clamp a stored value.
                if (value > m_orignCard.fMaxDamageReduce) value = m_orignCard.fMaxDamageReduce;
                m_orignCard.fDamageReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fDamageReduce = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_DAMAGERETURN:
                // Reflection is limited by fMaxDamageBack, which has no constant ceiling of its
                // own.
                if (value > m_orignCard.fMaxDamageBack) value = m_orignCard.fMaxDamageBack;
                m_orignCard.fDamageReflex = (float)value;
                if (bEncrypt)
                    m_encryptCard.fDamageReflex = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_HPRECOVER_VALUE:
                m_orignCard.nSecondHpRate = (long)value;
                if (bEncrypt)
                    m_encryptCard.nSecondHpRate = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_LUCK:
                m_orignCard.nLuck = (int)value;
                if (bEncrypt)
                    m_encryptCard.nLuck = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_GETGOLD:
                m_orignCard.fGetGold = (float)value;
                if (bEncrypt)
                    m_encryptCard.fGetGold = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_GETEXP:
                m_orignCard.fGetExp = (float)value;
                if (bEncrypt)
                    m_encryptCard.fGetExp = (float)Common.EncryptNumber(value, key1, key2);
                break;

            case EnumAttr.ATTR_DODGERATE:
                // With fMaxDodge at 0.5, an input of 0.7 becomes 0.5 before either write.
                if (value > m_orignCard.fMaxDodge) value = m_orignCard.fMaxDodge;
                m_orignCard.fDodgeAddition = (float)value;
                if (bEncrypt)
                    m_encryptCard.fDodgeAddition = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_CRITRATE:
                // Crit rate is limited by fMaxBingo, which is at most 1.0.
                if (value > m_orignCard.fMaxBingo) value = m_orignCard.fMaxBingo;
                m_orignCard.fBingoAddition = (float)value;
                if (bEncrypt)
                    m_encryptCard.fBingoAddition = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_HURTADD:
                m_orignCard.fDamagePromote = (float)value;
                if (bEncrypt)
                    m_encryptCard.fDamagePromote = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_SUCKBLOOD:
                // Life steal is limited by fMaxSuckBlood.
                if (value > m_orignCard.fMaxSuckBlood) value = m_orignCard.fMaxSuckBlood;
                m_orignCard.fLifeSteal = (float)value;
                if (bEncrypt)
                    m_encryptCard.fLifeSteal = (float)Common.EncryptNumber(value, key1, key2);
                break;

            //最大属性上限
            case EnumAttr.ATTR_MAX_DODGE:
                // Cap cases write only the plain record: no paired copy and no later check. Inputs
                // above the constant ceiling are cut down, so 1.2 becomes 0.99f here.
                if (value > 0.99f) value = 0.99f;
                m_orignCard.fMaxDodge = (float)value;
                break;
            case EnumAttr.ATTR_MAX_BINGO:
                // The crit cap cannot exceed 1.0.
                if (value > 1.0) value = 1.0;
                m_orignCard.fMaxBingo = (float)value;
                break;
            case EnumAttr.ATTR_MAX_DAMAGE_REDUCE:
                if (value > 0.99f) value = 0.99f;
                m_orignCard.fMaxDamageReduce = (float)value;
                break;
            case EnumAttr.ATTR_MAX_SUCK_BLOOD:
                // No ceiling, so any life-steal cap is accepted.
                m_orignCard.fMaxSuckBlood = (float)value;
                break;
            case EnumAttr.ATTR_MAX_CD_REDUCE:
                // The cooldown cap cannot exceed 1.0, so cooldown reduction can never be stored
                // above 1.0.
                if (value > 1.0) value = 1.0;
                m_orignCard.fMaxCDReduce = (float)value;
                break;


            case EnumAttr.ATTR_MAX_DAMAGE_BACK:
                m_orignCard.fMaxDamageBack = (float)value;
                break;
            case EnumAttr.ATTR_CD_REDUCE:
                // Clamped to fMaxCDReduce: with the cap at 0.4, an input of 0.55 is stored as 0.4.
                if (value > m_orignCard.fMaxCDReduce) value = m_orignCard.fMaxCDReduce;
                m_orignCard.fCDReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fCDReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAX_MOVE_SPEED:
                m_orignCard.fMaxMoveSpeed = (float)value;
                break;
            case EnumAttr.ATTR_SPEED:
                // Run speed and walk speed are both cut to fMaxMoveSpeed.
                if (value > m_orignCard.fMaxMoveSpeed) value = m_orignCard.fMaxMoveSpeed;
                m_orignCard.fMoveSpeed = (float)value;
                if (bEncrypt)
                    m_encryptCard.fMoveSpeed = (long)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_WALKSPEED:
                // Shares the run-speed cap, so walk speed can never exceed the maximum run speed.
                if (value > m_orignCard.fMaxMoveSpeed) value = m_orignCard.fMaxMoveSpeed;
                m_orignCard.fWalkSpeed = (float)value;
                if (bEncrypt)
                    m_encryptCard.fWalkSpeed = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAX_ATTACK_SPEED:
                m_orignCard.fMaxAttackSpeed = (float)value;
                break;
            case EnumAttr.ATTR_ATTACKSPEED:
                // Attack speed is limited by fMaxAttackSpeed, which has no constant ceiling.
                if (value > m_orignCard.fMaxAttackSpeed) value = m_orignCard.fMaxAttackSpeed;
                m_orignCard.fChangeAtkSpeed = (float)value;
                if (bEncrypt)
                    m_encryptCard.fChangeAtkSpeed = (float)Common.EncryptNumber(value, key1, key2);
                break;

            /* 2015-7-30     种族伤害减免     */
            case EnumAttr.ATTR_RENZU_REDUCE:
                // Every race reduction is capped at the constant 0.8. In the + operator, 0.5 plus
                // 0.45 gives 0.95, which is stored as 0.8.
                if (value > 0.8f)   //限制减少80%
                    value = 0.8f;
                m_orignCard.fRenzuReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fRenzuReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_JINGLING_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fJinglingReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fJinglingReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_AIREN_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fAirenReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fAirenReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_SHOUREN_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fShourenReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fShourenReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_WANGLING_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fWanglingReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fWanglingReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_CHONGZU_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fChongzuReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fChongzuReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_EMO_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fEmoReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fEmoReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_LONGZU_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fLongzuReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fLongzuReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_BIANYI_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fBianyiReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fBianyiReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_KUILEI_REDUCE:
                if (value > 0.8f)
                    value = 0.8f;
                m_orignCard.fKuileiReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fKuileiReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;

            case EnumAttr.ATTR_RENZU_ADD:
                // Race additions are stored without any clamp.
                m_orignCard.fRenzuAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fRenzuAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_JINGLING_ADD:
                m_orignCard.fJinglingAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fJinglingAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_AIREN_ADD:
                m_orignCard.fAirenAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fAirenAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_SHOUREN_ADD:
                m_orignCard.fShourenAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fShourenAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_WANGLING_ADD:
                m_orignCard.fWanglingAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fWanglingAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_CHONGZU_ADD:
                m_orignCard.fChongzuAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fChongzuAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_EMO_ADD:
                m_orignCard.fEmoAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fEmoAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_LONGZU_ADD:
                m_orignCard.fLongzuAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fLongzuAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_BIANYI_ADD:
                m_orignCard.fBianyiAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fBianyiAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_KUILEI_ADD:
                m_orignCard.fKuileiAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fKuileiAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;

            case EnumAttr.ATTR_SHENZU_ADD:
                m_orignCard.fShenzuAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fShenzuAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_PHYPLE_ALL_ADD:
                m_orignCard.fAllPhypleAdd = (float)value;
                if (bEncrypt)
                    m_encryptCard.fAllPhypleAdd = (float)Common.EncryptNumber(value, key1, key2);
                break;

            /*额外能力变化*/
            case EnumAttr.ATTR_EXTRA_LEVEL:
                // Extra levels are truncated to int with no clamp, so 2.9 is stored as 2.
                m_orignCard.extraLevel = (int)value;
                if (bEncrypt)
                    m_encryptCard.extraLevel = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
                m_orignCard.extraSkillLevel = (int)value;
                if (bEncrypt)
                    m_encryptCard.extraSkillLevel = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAX_EXTRA_LEVEL:
                m_orignCard.extraMaxLevel = (int)value;
                if (bEncrypt)
                    m_encryptCard.extraMaxLevel = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAX_EXTRA_SKILL_LEVEL:
                m_orignCard.extraMaxSkillLevel = (int)value;
                if (bEncrypt)
                    m_encryptCard.extraMaxSkillLevel = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAX_BOOK_NUM:
                m_orignCard.maxBookNum = (int)value;
                if (bEncrypt)
                    m_encryptCard.maxBookNum = (int)Common.EncryptNumber(value, key1, key2);
                break;

            /*技能总计点数*/
            case EnumAttr.ATTR_TOTAL_SKILL_LEVEL:
                // Truncated to int with no clamp. The + operator sums it from both cards.
                m_orignCard.totalSkillLevel = (int)value;
                if (bEncrypt)
                    m_encryptCard.totalSkillLevel = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_ARMOR_THROUGH_PERCENT:
                // Percentage penetration is capped at 0.99, so it stays below a full 1.0.
                if (value > 0.99f) value = 0.99f;
                m_orignCard.fArmorThroughPercent = (float)value;
                if (bEncrypt)
                    m_encryptCard.fArmorThroughPercent = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_ARMOR_THROUGH_VALUE:
                // The int cast drops the fraction even though the field is a float.
                m_orignCard.fArmorThroughValue = (int)value;
                if (bEncrypt)
                    m_encryptCard.fArmorThroughValue = (int)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE:
                // Projectile reduction, melee reduction and the maximum-damage ratio are each
                // capped at 1.0.
                if (value > 1.0) value = 1.0f;
                m_orignCard.fProjectileDamageReduce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fProjectileDamageReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MELEE_DAMAGE_RESUCE:
                if (value > 1.0) value = 1.0f;
                m_orignCard.fMeleeDamageResuce = (float)value;
                if (bEncrypt)
                    m_encryptCard.fMeleeDamageResuce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_MAX_RECEIVE_DAMAGE:
                if (value > 1.0) value = 1.0f;
                m_orignCard.fMaxDamage = (float)value;
                if (bEncrypt)
                    m_encryptCard.fMaxDamage = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_FIX_DAMAGE_REDUCE:
                // Fixed-damage reduction and immunity rate are capped at 0.99.
                if (value > 0.99f) value = 0.99f;
                m_orignCard.fFixDamageReduce = (float)value;
                if (bEncrypt) m_encryptCard.fFixDamageReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_FIX_DAMAGE:
                // The fixed amount has no clamp.
                m_orignCard.fFixDamage = (float)value;
                if (bEncrypt) m_encryptCard.fFixDamage = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_DAMAGE_IMMUNE_RATE:
                if (value > 0.99f) value = 0.99f;
                m_orignCard.fDamageImmuneRate = (float)value;
                if (bEncrypt) m_encryptCard.fDamageImmuneRate = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_TAROT_UP://塔罗牌属性加成
                // Capped at 1.0, then stored through a float cast into the double field.
                if (value > 1.0) value = 1.0;
                m_orignCard.tarotUp = (float)value;
                if (bEncrypt) m_encryptCard.tarotUp = (float)Common.EncryptNumber(value, key1, key2);
                break;

            //特权卡
            case EnumAttr.ATTR_GOLD_REDUCE:
                // Each privilege reduction is capped at 1.0. Two cards of 0.6 each sum to 1.2,
                // which is stored as 1.0.
                if (value > 1.0f) value = 1.0f;
                m_orignCard.fGoldReduce = (float)value;
                if (bEncrypt) m_encryptCard.fGoldReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_DIAMOND_REDUCE:
                if (value > 1.0f) value = 1.0f;
                m_orignCard.fDiamondReduce = (float)value;
                if (bEncrypt) m_encryptCard.fDiamondReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_RED_DIAMOND_REDUCE:
                if (value > 1.0f) value = 1.0f;
                m_orignCard.fRedDiamondReduce = (float)value;
                if (bEncrypt) m_encryptCard.fRedDiamondReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;
            case EnumAttr.ATTR_ITEM_REDUCE:
                if (value > 1.0f) value = 1.0f;
                m_orignCard.fItemReduce = (float)value;
                if (bEncrypt) m_encryptCard.fItemReduce = (float)Common.EncryptNumber(value, key1, key2);
                break;

        }
    }

    /// <summary>
    /// Builds a new card in cardA's mode, sums each combinable attribute of both cards through
    /// GetAttr, and stores each sum through SetAttr. Both operands arrive as struct copies, so any
    /// fallback GetAttr writes while reading them changes only those copies, not the caller's
    /// cards. Every sum passes through SetAttr's clamps, so capped attributes hold the clamped
    /// value, not the raw total.
    /// </summary>
    public static stCharacterCard operator +(stCharacterCard cardA, stCharacterCard cardB)
    {
        // The result starts with every field zero. Its encryption mode comes only from cardA, so
        // an unencrypted left operand yields an unencrypted result even when cardB is encrypted.
        stCharacterCard newCard = new stCharacterCard(cardA.IsEncrypt());
        /*2015-04-16最大值上限镜像演化且不去初始值*/
        newCard.SetAttr(EnumAttr.ATTR_MAX_DODGE, cardA.GetAttr(EnumAttr.ATTR_MAX_DODGE));
        // The caps must be copied before any summed attribute is set, because SetAttr clamps
        // dodge, crit, damage reduction, life steal, reflection, cooldown, speeds and attack speed
        // against them. On the zeroed new card, a dodge sum of 0.7 would otherwise be clamped to
        // 0. Only cardA's caps are taken; cardB's caps play no part.
        newCard.SetAttr(EnumAttr.ATTR_MAX_BINGO, cardA.GetAttr(EnumAttr.ATTR_MAX_BINGO));
        newCard.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE, cardA.GetAttr(EnumAttr.ATTR_MAX_DAMAGE_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD, cardA.GetAttr(EnumAttr.ATTR_MAX_SUCK_BLOOD));
        newCard.SetAttr(EnumAttr.ATTR_MAX_CD_REDUCE, cardA.GetAttr(EnumAttr.ATTR_MAX_CD_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_MAX_MOVE_SPEED, cardA.GetAttr(EnumAttr.ATTR_MAX_MOVE_SPEED));
        newCard.SetAttr(EnumAttr.ATTR_MAX_DAMAGE_BACK, cardA.GetAttr(EnumAttr.ATTR_MAX_DAMAGE_BACK));
        newCard.SetAttr(EnumAttr.ATTR_MAX_ATTACK_SPEED, cardA.GetAttr(EnumAttr.ATTR_MAX_ATTACK_SPEED));

        // Plain sums with no ceiling: an attack of 120 plus 35 gives 155.
        newCard.SetAttr(EnumAttr.ATTR_ATTACK,cardA.GetAttr(EnumAttr.ATTR_ATTACK) + cardB.GetAttr(EnumAttr.ATTR_ATTACK));
        newCard.SetAttr(EnumAttr.ATTR_DEFENSE, cardA.GetAttr(EnumAttr.ATTR_DEFENSE) + cardB.GetAttr(EnumAttr.ATTR_DEFENSE));
        // HP and MP sums are truncated to long when stored.
        newCard.SetAttr(EnumAttr.ATTR_MAXHP, cardA.GetAttr(EnumAttr.ATTR_MAXHP) + cardB.GetAttr(EnumAttr.ATTR_MAXHP));
        newCard.SetAttr(EnumAttr.ATTR_MAXMP, cardA.GetAttr(EnumAttr.ATTR_MAXMP) + cardB.GetAttr(EnumAttr.ATTR_MAXMP));
        // Core stat sums are truncated to int.
        newCard.SetAttr(EnumAttr.ATTR_STRENGTH, cardA.GetAttr(EnumAttr.ATTR_STRENGTH) + cardB.GetAttr(EnumAttr.ATTR_STRENGTH));
        newCard.SetAttr(EnumAttr.ATTR_AGILITY, cardA.GetAttr(EnumAttr.ATTR_AGILITY) + cardB.GetAttr(EnumAttr.ATTR_AGILITY));
        newCard.SetAttr(EnumAttr.ATTR_INTELLIGENCE, cardA.GetAttr(EnumAttr.ATTR_INTELLIGENCE) + cardB.GetAttr(EnumAttr.ATTR_INTELLIGENCE));
        newCard.SetAttr(EnumAttr.ATTR_HITRATE, cardA.GetAttr(EnumAttr.ATTR_HITRATE) + cardB.GetAttr(EnumAttr.ATTR_HITRATE));
        // Dodge and crit sums are clamped by the caps copied above. With cardA's fMaxDodge at 0.5,
        // dodges of 0.3 and 0.4 sum to 0.7 and are stored as 0.5.
        newCard.SetAttr(EnumAttr.ATTR_DODGERATE, cardA.GetAttr(EnumAttr.ATTR_DODGERATE) + cardB.GetAttr(EnumAttr.ATTR_DODGERATE));
        newCard.SetAttr(EnumAttr.ATTR_CRITRATE, cardA.GetAttr(EnumAttr.ATTR_CRITRATE) + cardB.GetAttr(EnumAttr.ATTR_CRITRATE));


        //固定幅度减少的属性
        double dSpeed = cardA.GetAttr(EnumAttr.ATTR_SPEED) + cardB.GetAttr(EnumAttr.ATTR_SPEED);
        // Speed and walk speed are the only sums floored at 0. A slowing card of -2 added to a
        // speed of 1.5 gives 0, not -0.5, and the result is then capped by fMaxMoveSpeed.
        newCard.SetAttr(EnumAttr.ATTR_SPEED, dSpeed < 0.0f ? 0.0f : dSpeed);

        //固定幅度减少的属性
        double dwalkSpeed = cardA.GetAttr(EnumAttr.ATTR_WALKSPEED) + cardB.GetAttr(EnumAttr.ATTR_WALKSPEED);
        // Floored at 0 like run speed, then capped by the same fMaxMoveSpeed.
        newCard.SetAttr(EnumAttr.ATTR_WALKSPEED, dwalkSpeed < 0.0f ? 0.0f : dwalkSpeed);

        // Recovery sums are truncated to long.
        newCard.SetAttr(EnumAttr.ATTR_HPRECOVER_VALUE, cardA.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE) + cardB.GetAttr(EnumAttr.ATTR_HPRECOVER_VALUE));
        newCard.SetAttr(EnumAttr.ATTR_MPRECOVER_VALUE, cardA.GetAttr(EnumAttr.ATTR_MPRECOVER_VALUE) + cardB.GetAttr(EnumAttr.ATTR_MPRECOVER_VALUE));
        // The damage-reduction sum is clamped to the copied fMaxDamageReduce.
        newCard.SetAttr(EnumAttr.ATTR_HURTREDUCE, cardA.GetAttr(EnumAttr.ATTR_HURTREDUCE) + cardB.GetAttr(EnumAttr.ATTR_HURTREDUCE));
        newCard.SetAttr(EnumAttr.ATTR_HURTADD, cardA.GetAttr(EnumAttr.ATTR_HURTADD) + cardB.GetAttr(EnumAttr.ATTR_HURTADD));
        // Life steal and reflection sums are clamped to their copied caps.
        newCard.SetAttr(EnumAttr.ATTR_SUCKBLOOD, cardA.GetAttr(EnumAttr.ATTR_SUCKBLOOD) + cardB.GetAttr(EnumAttr.ATTR_SUCKBLOOD));
        newCard.SetAttr(EnumAttr.ATTR_DAMAGERETURN, cardA.GetAttr(EnumAttr.ATTR_DAMAGERETURN) + cardB.GetAttr(EnumAttr.ATTR_DAMAGERETURN));
        newCard.SetAttr(EnumAttr.ATTR_CRITHURT, cardA.GetAttr(EnumAttr.ATTR_CRITHURT) + cardB.GetAttr(EnumAttr.ATTR_CRITHURT));
        // Attack speed and cooldown sums are clamped to their copied caps, so their order relative
        // to the cap copies above matters.
        newCard.SetAttr(EnumAttr.ATTR_ATTACKSPEED, cardA.GetAttr(EnumAttr.ATTR_ATTACKSPEED) + cardB.GetAttr(EnumAttr.ATTR_ATTACKSPEED));
        newCard.SetAttr(EnumAttr.ATTR_CD_REDUCE, cardA.GetAttr(EnumAttr.ATTR_CD_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_CD_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_LUCK, cardA.GetAttr(EnumAttr.ATTR_LUCK) + cardB.GetAttr(EnumAttr.ATTR_LUCK));
        newCard.SetAttr(EnumAttr.ATTR_GETGOLD, cardA.GetAttr(EnumAttr.ATTR_GETGOLD) + cardB.GetAttr(EnumAttr.ATTR_GETGOLD));
        newCard.SetAttr(EnumAttr.ATTR_GETEXP, cardA.GetAttr(EnumAttr.ATTR_GETEXP) + cardB.GetAttr(EnumAttr.ATTR_GETEXP));
		// Penetration and reduction sums go through SetAttr's constant ceilings of 0.99 or 1.0.
		// The value sum is also truncated to int.
		newCard.SetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT, cardA.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT) + cardB.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT));
		newCard.SetAttr(EnumAttr.ATTR_ARMOR_THROUGH_VALUE, cardA.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_VALUE) + cardB.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_VALUE));
		newCard.SetAttr(EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE, cardA.GetAttr(EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE));
		newCard.SetAttr(EnumAttr.ATTR_MELEE_DAMAGE_RESUCE, cardA.GetAttr(EnumAttr.ATTR_MELEE_DAMAGE_RESUCE) + cardB.GetAttr(EnumAttr.ATTR_MELEE_DAMAGE_RESUCE));
        newCard.SetAttr(EnumAttr.ATTR_MAX_RECEIVE_DAMAGE, cardA.GetAttr(EnumAttr.ATTR_MAX_RECEIVE_DAMAGE) + cardB.GetAttr(EnumAttr.ATTR_MAX_RECEIVE_DAMAGE));


        // Fixed-damage reduction and immunity rate sums are capped at 0.99; the fixed amount is
        // summed without a ceiling.
        newCard.SetAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE, cardA.GetAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_FIX_DAMAGE, cardA.GetAttr(EnumAttr.ATTR_FIX_DAMAGE) + cardB.GetAttr(EnumAttr.ATTR_FIX_DAMAGE));
        newCard.SetAttr(EnumAttr.ATTR_DAMAGE_IMMUNE_RATE, cardA.GetAttr(EnumAttr.ATTR_DAMAGE_IMMUNE_RATE) + cardB.GetAttr(EnumAttr.ATTR_DAMAGE_IMMUNE_RATE));
        // Race reduction sums are each capped at 0.8 by SetAttr.
        newCard.SetAttr(EnumAttr.ATTR_RENZU_REDUCE, cardA.GetAttr(EnumAttr.ATTR_RENZU_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_RENZU_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_JINGLING_REDUCE, cardA.GetAttr(EnumAttr.ATTR_JINGLING_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_JINGLING_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_AIREN_REDUCE, cardA.GetAttr(EnumAttr.ATTR_AIREN_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_AIREN_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_SHOUREN_REDUCE, cardA.GetAttr(EnumAttr.ATTR_SHOUREN_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_SHOUREN_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_WANGLING_REDUCE, cardA.GetAttr(EnumAttr.ATTR_WANGLING_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_WANGLING_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_CHONGZU_REDUCE, cardA.GetAttr(EnumAttr.ATTR_CHONGZU_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_CHONGZU_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_EMO_REDUCE, cardA.GetAttr(EnumAttr.ATTR_EMO_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_EMO_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_LONGZU_REDUCE, cardA.GetAttr(EnumAttr.ATTR_LONGZU_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_LONGZU_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_BIANYI_REDUCE, cardA.GetAttr(EnumAttr.ATTR_BIANYI_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_BIANYI_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_KUILEI_REDUCE, cardA.GetAttr(EnumAttr.ATTR_KUILEI_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_KUILEI_REDUCE));

        // Race addition sums are stored without a ceiling.
        newCard.SetAttr(EnumAttr.ATTR_RENZU_ADD, cardA.GetAttr(EnumAttr.ATTR_RENZU_ADD) + cardB.GetAttr(EnumAttr.ATTR_RENZU_ADD));
        newCard.SetAttr(EnumAttr.ATTR_JINGLING_ADD, cardA.GetAttr(EnumAttr.ATTR_JINGLING_ADD) + cardB.GetAttr(EnumAttr.ATTR_JINGLING_ADD));
        newCard.SetAttr(EnumAttr.ATTR_AIREN_ADD, cardA.GetAttr(EnumAttr.ATTR_AIREN_ADD) + cardB.GetAttr(EnumAttr.ATTR_AIREN_ADD));
        newCard.SetAttr(EnumAttr.ATTR_SHOUREN_ADD, cardA.GetAttr(EnumAttr.ATTR_SHOUREN_ADD) + cardB.GetAttr(EnumAttr.ATTR_SHOUREN_ADD));
        newCard.SetAttr(EnumAttr.ATTR_WANGLING_ADD, cardA.GetAttr(EnumAttr.ATTR_WANGLING_ADD) + cardB.GetAttr(EnumAttr.ATTR_WANGLING_ADD));
        newCard.SetAttr(EnumAttr.ATTR_CHONGZU_ADD, cardA.GetAttr(EnumAttr.ATTR_CHONGZU_ADD) + cardB.GetAttr(EnumAttr.ATTR_CHONGZU_ADD));
        newCard.SetAttr(EnumAttr.ATTR_EMO_ADD, cardA.GetAttr(EnumAttr.ATTR_EMO_ADD) + cardB.GetAttr(EnumAttr.ATTR_EMO_ADD));
        newCard.SetAttr(EnumAttr.ATTR_LONGZU_ADD, cardA.GetAttr(EnumAttr.ATTR_LONGZU_ADD) + cardB.GetAttr(EnumAttr.ATTR_LONGZU_ADD));
        newCard.SetAttr(EnumAttr.ATTR_BIANYI_ADD, cardA.GetAttr(EnumAttr.ATTR_BIANYI_ADD) + cardB.GetAttr(EnumAttr.ATTR_BIANYI_ADD));
        newCard.SetAttr(EnumAttr.ATTR_KUILEI_ADD, cardA.GetAttr(EnumAttr.ATTR_KUILEI_ADD) + cardB.GetAttr(EnumAttr.ATTR_KUILEI_ADD));

        newCard.SetAttr(EnumAttr.ATTR_SHENZU_ADD, cardA.GetAttr(EnumAttr.ATTR_SHENZU_ADD) + cardB.GetAttr(EnumAttr.ATTR_SHENZU_ADD));
        // The total skill level is summed here. The extra levels, their maximums and the book
        // count are not combined anywhere in this operator, so they stay 0 in the result.
        newCard.SetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL, cardA.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL) + cardB.GetAttr(EnumAttr.ATTR_TOTAL_SKILL_LEVEL));
        newCard.SetAttr(EnumAttr.ATTR_PHYPLE_ALL_ADD, cardA.GetAttr(EnumAttr.ATTR_PHYPLE_ALL_ADD) + cardB.GetAttr(EnumAttr.ATTR_PHYPLE_ALL_ADD));
        // The tarot sum is capped at 1.0 and stored through a float cast.
        newCard.SetAttr(EnumAttr.ATTR_TAROT_UP, cardA.GetAttr(EnumAttr.ATTR_TAROT_UP) + cardB.GetAttr(EnumAttr.ATTR_TAROT_UP));
        //    特权卡
        newCard.SetAttr(EnumAttr.ATTR_GOLD_REDUCE, cardA.GetAttr(EnumAttr.ATTR_GOLD_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_GOLD_REDUCE));
        // Each privilege sum is capped at 1.0.
        newCard.SetAttr(EnumAttr.ATTR_DIAMOND_REDUCE, cardA.GetAttr(EnumAttr.ATTR_DIAMOND_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_DIAMOND_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_RED_DIAMOND_REDUCE, cardA.GetAttr(EnumAttr.ATTR_RED_DIAMOND_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_RED_DIAMOND_REDUCE));
        newCard.SetAttr(EnumAttr.ATTR_ITEM_REDUCE, cardA.GetAttr(EnumAttr.ATTR_ITEM_REDUCE) + cardB.GetAttr(EnumAttr.ATTR_ITEM_REDUCE));

        // The result carries cardA's caps, the clamped sums and, in encrypted mode, freshly
        // written paired copies made with the keys current during this call.
        return newCard;
    }
}
