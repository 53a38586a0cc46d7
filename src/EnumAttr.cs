/// <summary>
///attr每一行的定义，默认必须添加到实际配置文件里
///初始是按服务器角色属性定义的
///以p开头的属性并没有存储到服务器角色属性，
///而是自动归属到最后一个直接配置属性里加到运行时属性里了
/// </summary>
/// 
public enum EnumAttr     
{
	/// <summary>
	/// Values are implicit and count up from 0, so inserting or reordering an entry shifts every
	/// later number.
	/// </summary>
	ATTR_MAXHP, //	0	最大血量
	ATTR_MAXMP, //	1	最大魔量
	ATTR_ATTACK, //	2	攻击
	ATTR_DEFENSE, //	3	防御
	ATTR_STRENGTH, //	4	力量
	ATTR_AGILITY, //	5	敏捷
	ATTR_INTELLIGENCE, //6	智力
	/// <summary>
	/// Rates marked as percentages are stored times 100, so a stored 1500 means 15%.
	/// </summary>
	ATTR_HITRATE, //	7	命中率(百分比 *100 表示)
	ATTR_DODGERATE, //	8	闪避率(百分比 *100 表示)
	ATTR_CRITRATE, //	9	暴击率(百分比 *100 表示)
	ATTR_SPEED, //	10	速度
	ATTR_MPRECOVER_VALUE, //	11	魔量恢复
	ATTR_CRITHURT, //	12	暴击伤害(百分比 *100 表示)
	ATTR_HURTREDUCE, //	13	减伤(百分比 *100 表示)
	ATTR_HURTADD, //	14	加伤(百分比 *100 表示)
	ATTR_SUCKBLOOD, //	15	吸血(百分比 *100 表示)
	ATTR_DAMAGERETURN, //	16	反伤(百分比 *100 表示)
    ATTR_CD_REDUCE, //	17	CD缩减
	ATTR_HPRECOVER_VALUE, //	18	HP恢复
	ATTR_WALKSPEED, //	19	移动速度
	/// <summary>
	/// The explicit 25 leaves 20 to 24 unassigned, and the entries after it continue counting from
	/// 26.
	/// </summary>
	ATTR_ATTACKSPEED = 25, //	25	攻击速度
	ATTR_LUCK, //	26	幸运
	ATTR_GETGOLD, //	27	获取金币
	ATTR_GETEXP, //	28	获取经验
	ATTR_MAX_DODGE, //	29	最大闪避率(百分比 *100 表示)
	ATTR_MAX_BINGO, //	30	最大命中(百分比 *100 表示)
	ATTR_MAX_DAMAGE_REDUCE, //	31	最大减伤率(百分比 *100 表示)
	ATTR_MAX_SUCK_BLOOD, //	32	最大吸血率(百分比 *100 表示)
	ATTR_MAX_CD_REDUCE, //	33	最大CD缩减(百分比 *100 表示)
	ATTR_MAX_MOVE_SPEED, //	34	最大移动速度
	ATTR_MAX_DAMAGE_BACK, //	35	反伤(百分比 *100 表示)
	ATTR_MAX_ATTACK_SPEED, //	36	最大攻速
	ATTR_MAX_EXTRA_LEVEL, //	37	SpellQ技能最大等级
	ATTR_MAX_EXTRA_SKILL_LEVEL, //	38	SpellQ技能对应的技能最大等级
	ATTR_MAX_BOOK_NUM, //	39	技能书最大数量
	ATTR_TRUE_DAMAGE, //	40	真实伤害
    /// <summary>
    /// Damage reduction against each race takes 41 to 50.
    /// </summary>
    ATTR_RENZU_REDUCE,//   41  人族伤害减免
    ATTR_JINGLING_REDUCE,//   42 精灵伤害减免
    ATTR_AIREN_REDUCE,//   43 矮人伤害减免
    ATTR_SHOUREN_REDUCE,//   44 兽人伤害减免
    ATTR_WANGLING_REDUCE,//   45 亡灵伤害减免
    ATTR_CHONGZU_REDUCE,//   46 虫族伤害减免
    ATTR_EMO_REDUCE,//   47 恶魔伤害减免
    ATTR_LONGZU_REDUCE,//   48 龙族伤害减免
    ATTR_BIANYI_REDUCE,//   49 变异种伤害减免
    ATTR_KUILEI_REDUCE,//   50 傀儡伤害减免

    /// <summary>
    /// Damage increases take 51 to 61; each of the first ten sits 10 above its reduction entry
    /// (ATTR_RENZU_REDUCE 41, ATTR_RENZU_ADD 51), while ATTR_SHENZU_ADD at 61 has no reduction
    /// counterpart.
    /// </summary>
    ATTR_RENZU_ADD,//   51  人族伤害增加
    ATTR_JINGLING_ADD,//   52 精灵伤害增加
    ATTR_AIREN_ADD,//   53 矮人伤害增加
    ATTR_SHOUREN_ADD,//   54 兽人伤害增加
    ATTR_WANGLING_ADD,//   55 亡灵伤害增加
    ATTR_CHONGZU_ADD,//   56 虫族伤害增加
    ATTR_EMO_ADD,//   57 恶魔伤害增加
    ATTR_LONGZU_ADD,//   58 龙族伤害增加
    ATTR_BIANYI_ADD,//   59 变异种伤害增加
    ATTR_KUILEI_ADD,//   60 傀儡伤害增加
    ATTR_SHENZU_ADD,//   61 神族伤害增加

    ATTR_PHYPLE_ALL_ADD,//   62 对所有种族物理伤害增加

    ATTR_EXTRA_LEVEL,//   63 SpellQ技能对应的技能等级
    ATTR_EXTRA_SKILL_LEVEL,//   64 SpellQ技能等级

    /// <summary>
    /// Counters for attribute points spent, from 65 to 67.
    /// </summary>
    ATTR_STRENGTH_USE_NUM,//   65 力量属性使用点数
    ATTR_AGILITY_USE_NUM,//   66 敏捷属性使用点数
    ATTR_INTELLIGENCE_USE_NUM,//   67 智力属性使用点数
    ATTR_TOTAL_SKILL_LEVEL, //	68	技能总级数（如果配置了最大级数，表示最大级+次级数）

    ATTR_CHICKEN_STRENGTH,//   69 力量鸡腿个数
    ATTR_CHICKEN_AGILITY,//   70 敏捷鸡腿个数
    ATTR_CHICKEN_INTELLIGENCE,//   71 智力鸡腿个数

    ATTR_FOOD_ATTACK,//   72 攻击力炮灰增加值
    ATTR_FOOD_DEFENCE,//   73 防御力炮灰增加值
    ATTR_FOOD_HPRATE,//   74 生命力炮灰增加值
    ATTR_FOOD_MPRATE,//   75 魔法力炮灰增加值

    ATTR_DROGRAN_BLOOD,//   76 喝鸡汤得到的血量
    ATTR_LUCKY_FRUIT,//   77 洗点随机到的技能点个数
    ATTR_FOOD_BOOK_NUM,//   78 炮灰提供的技能书个数
    ATTR_ARMOR_THROUGH_PERCENT,  // 79 护甲穿透百分比
    ATTR_ARMOR_THROUGH_VALUE,    // 80 护甲穿透值

    ATTR_PROJECTILE_DAMAGE_REDUCE,  // 81 抗远程伤害
    ATTR_MELEE_DAMAGE_RESUCE,       // 82 抗近战伤害

    /// <summary>
    /// Counting continues without index comments from here: ATTR_MAX_RECEIVE_DAMAGE is 83,
    /// ATTR_TAROT_UP 84, ATTR_FIX_DAMAGE_REDUCE 85 and ATTR_FIX_DAMAGE 86.
    /// </summary>
    ATTR_MAX_RECEIVE_DAMAGE,        //单次伤害上限( 可承受最大的单次伤害 ), 受到的单次伤害超过此值就按此值算
    ATTR_TAROT_UP,                  //塔罗牌提升的百分比

    ATTR_FIX_DAMAGE_REDUCE,         //固定伤害抗性
    ATTR_FIX_DAMAGE,                //固定伤害

    /// <summary>
    /// Resolves to 87; the four death-drop entries that follow take 88 to 91.
    /// </summary>
    ATTR_DAMAGE_IMMUNE_RATE,         //免疫概率

    ATTR_GOLD_REDUCE,         //死亡掉落内税

    ATTR_DIAMOND_REDUCE,         //死亡掉落外税

    ATTR_RED_DIAMOND_REDUCE,         //死亡掉落红钻

    ATTR_ITEM_REDUCE,         //死亡掉落物品

    /// <summary>
    /// The three drop multipliers take 92 to 94 and are scaled by 10000, so 15000 means 1.5 times
    /// the normal amount or chance.
    /// </summary>
    ATTR_DROP_NUM,         //怪物数量( * 10000 ) ( 配10000 表示正常倍率 )

    ATTR_DROP_RATE,         //怪物掉物品几率( * 10000 ) ( 配10000 表示正常倍率 )

    ATTR_DROP_ITEM_RARE,         //怪物掉落物品稀有度( * 10000 ) ( 配10000 表示正常倍率 )
}
