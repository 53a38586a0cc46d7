/*
 * Provides the fixed text keys under which saved game data is filed, plus a class for one saved
 * value. GameDataString holds only public static string fields, grouped by area: device, items,
 * collected treasures, long-term player progress, and per-hero data. Keys starting with "gd_" are
 * full names, while those starting with an underscore are short field names, and many of those
 * short names repeat across groups. GameDataSave pairs a type tag with one slot for each of four
 * value kinds, held in Anti-Cheat Toolkit obscured types, plus a plain double and a flag. Any
 * change to a key's text changes the name that data is filed under, so data written under the old
 * text is no longer found.
 */
using UnityEngine;
using LitJson;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Only static members are declared, so every key is reached through the class name and no instance
/// is ever needed.
/// </summary>
public class GameDataString
{
	/// <summary>
	/// This is the only key with neither a "gd_" nor an underscore prefix, so it cannot overlap any
	/// grouped key.
	/// </summary>
	public static string DEVICE_UNIQUEIDENTIFIER ="device_Unique_Identifier";
	//====================================================
    /// <summary>
    /// 物品管理模块
    /// </summary>
	public static string GAMEDATA_ITEMDATA_ITEMID="gd_item_itemid";
	/// <summary>
	/// All item keys share the "gd_item_" prefix, which keeps them apart from the per-hero item
	/// fields further down, such as "_itemid" and "_num".
	/// </summary>
	public static string GAMEDATA_ITEMDATA_ITEMNUM="gd_item_itemnum";
	public static string GAMEDATA_ITEMDATA_QUALITY="gd_item_quality";
	public static string GAMEDATA_ITEMDATA_ATTRLIST="gd_item_attrlist";
	public static string GAMEDATA_ITEMDATA_EXTRASKILL="gd_item_extraskill";
	public static string GAMEDATA_ITEMDATA_POS="gd_item_pos";
	public static string GAMEDATA_ITEMDATA_ISNEW="gd_item_isnew";
	public static string GAMEDATA_ITEMDATA_BUYPRICE="gd_item_buyprice";

	//====================================================
	/// <summary>
	/// 宝物管理模块
	/// </summary>
	public static string GAMEDATA_COLLECT_ID="gd_ct_id";
	/// <summary>
	/// Collected-treasure keys use the short prefix "gd_ct_" rather than a spelled-out word, so a
	/// text search for "collect" finds only the per-hero "_collect" key.
	/// </summary>
	public static string GAMEDATA_COLLECT_QUALITY="gd_ct_quality";

	//====================================================

	/// <summary>
	/// 玩家数据
	/// </summary>
	public static string GAMEDATA_FORVERDATA_GAMEDATA_STR="gd_fd";
	public static string GAMEDATA_FORVERDATA_GAMEDATA_INDEX="gd_fd_gd_index";
	public static string GAMEDATA_FORVERDATA_KEY1="gd_fd_key1";
	public static string GAMEDATA_FORVERDATA_KEY2="gd_fd_key2";
	public static string GAMEDATA_FORVERDATA_DIAMOND="gd_fd_diamond";
	/// <summary>
	/// The paired key "gd_fd_de" does not contain the word "diamond", so a search for the plain
	/// diamond key "gd_fd_diamond" will not turn up this companion.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_DIAMOND_ENCRYPT="gd_fd_de";
	public static string GAMEDATA_FORVERDATA_RED_DIAMOND="gd_fd_red_diamond";
	/// <summary>
	/// The same pairing holds for red diamonds: "gd_fd_red_de" sits beside "gd_fd_red_diamond" and
	/// shares only the "gd_fd_red_" start.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_RED_DIAMOND_ENCRYPT="gd_fd_red_de";
	
	public static string GAMEDATA_FORVERDATA_GOLD="gd_fd_gold";
	public static string GAMEDATA_FORVERDATA_TAROT_DAY="gd_fd_tarot_day";
	public static string GAMEDATA_FORVERDATA_PROTECT_HP="gd_fd_protect_hp";
	public static string GAMEDATA_FORVERDATA_PROTECT_DEFENCE="gd_fd_protect_defence";
	public static string GAMEDATA_FORVERDATA_PROTECT_HPRATE="gd_fd_protect_hprate";
	public static string GAMEDATA_FORVERDATA_TOWER_FLOOR="gd_fd_tower_floor";
	
	public static string GAMEDATA_FORVERDATA_UNLOCKHERO="gd_fd_unlockhero";
	public static string GAMEDATA_FORVERDATA_ACHIEVE="gd_fd_achieve";
	public static string GAMEDATA_FORVERDATA_MISSION="gd_fd_mission";
	public static string GAMEDATA_FORVERDATA_TAROT="gd_fd_tarot";
	public static string GAMEDATA_FORVERDATA_BATTLEDATA="gd_fd_battledata";
	/// <summary>
	/// This is a different string from "_f_timegift_time", "_f_timegift_id" and "_f_timegift_num"
	/// below, which use the underscore style, even though all four carry TIMEGIFT in their names.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_TIMEGIFT="gd_fd_timegift";
	public static string GAMEDATA_FORVERDATA_LASTCHOOSEHERO="gd_fd_lastchoosehero";
	
	public static string GAMEDATA_FORVERDATA_COST_GOLD="gd_fd_costgold";
	public static string GAMEDATA_FORVERDATA_COST_DIAMOND="gd_fd_costdiamond";
	public static string GAMEDATA_FORVERDATA_COST_REDDIAMOND="gd_fd_costreddiamond";

	public static string GAMEDATA_FORVERDATA_DEPOT="gd_fd_depot";
	public static string GAMEDATA_FORVERDATA_DEPOT_PAGE="gd_fd_depot_page";
	public static string GAMEDATA_FORVERDATA_MAPTRUSTEESHIP="gd_fd_maptrusteeship";

	public static string GAMEDATA_FORVERDATA_LOTTERY_MONEY="gd_fd_lottery_money";
	public static string GAMEDATA_FORVERDATA_LOTTERY_LIST="gd_fd_lottery_list";
	
	public static string GAMEDATA_FORVERDATA_TOWER_NUM="gd_fd_tower_num";
	public static string GAMEDATA_FORVERDATA_TOWER_BUY_NUM="gd_fd_tower_buy_num";
	
	/// <summary>
	/// Keys whose names contain FORVER use the longer "gd_fd_f_" prefix, so each of them also
	/// begins with "gd_fd_", and a match on that shorter start includes them.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_FORVER_FLOOR="gd_fd_f_floor";
	public static string GAMEDATA_FORVERDATA_FORVER_AUTO_SKILL="gd_fd_f_autoskill";
	public static string GAMEDATA_FORVERDATA_FORVER_FIRST_RECHARGE="gd_fd_f_firstrecharge";
	
	public static string GAMEDATA_FORVERDATA_FORVER_SIGNIN_DAY="gd_fd_f_signin_day";
	public static string GAMEDATA_FORVERDATA_FORVER_HAS_SIGNIN="gd_fd_f_has_signin";
	public static string GAMEDATA_FORVERDATA_FORVER_LAST_SIGN_DAY="gd_fd_f_last_signday";
	
	public static string GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY="gd_fd_f_totalplay";
	public static string GAMEDATA_FORVERDATA_FORVER_TOTAL_PLAY_STATE="gd_fd_f_totalplay_state";
	
	
	/// <summary>
	/// This value ends with "_f_sponsor_id", which is exactly the text of SPONSORSHOP_ID below, so
	/// a suffix match on "_f_sponsor_id" finds both keys.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_FORVER_SPONSOR_ID="gd_fd_f_sponsor_id";
	public static string GAMEDATA_FORVERDATA_FORVER_EXTRA_DROP_RATE="gd_fd_f_ex_droprate";

	/// <summary>
	/// From here on, most values are short underscore names with no "gd_fd" part, for example
	/// "_herolevel" and "_playerid".
	/// </summary>
	public static string GAMEDATA_FORVERDATA_UNLOCKHERO_LEVEL="_herolevel";
	public static string GAMEDATA_FORVERDATA_UNLOCKHERO_PLAYERID="_playerid";
	public static string GAMEDATA_FORVERDATA_UNLOCKHERO_ISNEWPLAYER="_isnewplayer";
	public static string GAMEDATA_FORVERDATA_UNLOCKHERO_GAMEDATA_STRING="_gamedata";

	public static string GAMEDATA_FORVERDATA_ACHIEVE_ID="_achieveid";
	/// <summary>
	/// ACHIEVE_PROCESS and MISSION_PROCESS are both "_process", and both GETAWARD keys are
	/// "_getaward". Equal text means they name the same field wherever both appear, so they only
	/// stay distinct when stored in different records.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_ACHIEVE_PROCESS="_process";
	public static string GAMEDATA_FORVERDATA_ACHIEVE_GETAWARD="_getaward";
	public static string GAMEDATA_FORVERDATA_MISSION_ID="_missionid";
	public static string GAMEDATA_FORVERDATA_MISSION_PROCESS="_process";
	public static string GAMEDATA_FORVERDATA_MISSION_GETAWARD="_getaward";
	public static string GAMEDATA_FORVERDATA_MISSION_QUALITY="_quality";
	public static string GAMEDATA_FORVERDATA_TAROT_ID="_tarotid";
	public static string GAMEDATA_FORVERDATA_TAROT_TYPE="_type";
	public static string GAMEDATA_FORVERDATA_TAROT_KEY="_key";
	public static string GAMEDATA_FORVERDATA_TAROT_VALUE="_value";
	public static string GAMEDATA_FORVERDATA_TAROT_OPEN="_open";
	public static string GAMEDATA_FORVERDATA_TAROT_MULTI="_multi";
	public static string GAMEDATA_FORVERDATA_BATTLEDATA_ID="_challengeid";
	public static string GAMEDATA_FORVERDATA_BATTLEDATA_WAVE="_wave";
	public static string GAMEDATA_FORVERDATA_BATTLEDATA_LOCK="_lock";
	public static string GAMEDATA_FORVERDATA_BATTLEDATA_FIRST="_first";
	public static string GAMEDATA_FORVERDATA_EGG_HOMENPCID="_homenpcid";
	/// <summary>
	/// Unlike its neighbour "_homenpcid", this egg list key returns to the full "gd_fd_" style.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_EGG_EGG_LIST="gd_fd_egg";
	
	
	public static string GAMEDATA_FORVERDATA_RESET_FORVER="_reset_f";
	public static string GAMEDATA_FORVERDATA_FORVER_DIFFICULTY="_f_difficulty";
	/// <summary>
	/// "_f_difficulty_award" begins with the whole DIFFICULTY value "_f_difficulty", so a
	/// StartsWith test on the shorter key is also true for this one.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_FORVER_DIFFICULTY_AWARD="_f_difficulty_award";
	
	public static string GAMEDATA_FORVERDATA_MISSION_NUM="_f_missionnum";
	
	public static string GAMEDATA_FORVERDATA_FIRST_LOGIN="_f_firstlogin";
	
	/// <summary>
	/// The four "left time" keys differ only in their middle word: tarot, lottery, tower and
	/// forver, all sharing the "_f_" start and the "_time" ending.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_LEFT_TAROT_TIME="_f_tarot_time";
	public static string GAMEDATA_FORVERDATA_LEFT_LOTTERY_TIME="_f_lottery_time";
	public static string GAMEDATA_FORVERDATA_LEFT_TOWER_TIME="_f_tower_time";
	public static string GAMEDATA_FORVERDATA_LEFT_FORVER_TIME="_f_forver_time";
	
	public static string GAMEDATA_FORVERDATA_SPONSORSHOP_ID="_f_sponsor_id";
	public static string GAMEDATA_FORVERDATA_SPONSORSHOP_ITEMDATA="_f_sponsor_itemdata";
	
	public static string GAMEDATA_FORVERDATA_GIFT_LIST = "_f_giftlist";
	public static string GAMEDATA_FORVERDATA_GIFT_SHOP_LIST = "_f_giftshoplist";
	public static string GAMEDATA_FORVERDATA_BUY_GIFT = "_f_buygift";
	public static string GAMEDATA_FORVERDATA_GUIDE = "_f_guide";
	
	/// <summary>
	/// The whole "_f_" underscore group is separate from the "gd_fd_f_" group above, because none
	/// of these values begin with "gd_".
	/// </summary>
	public static string GAMEDATA_FORVERDATA_WHITE_ACCOUNT="_f_white_account";
	
	public static string GAMEDATA_FORVERDATA_ACCOUNT_LOCKED="_f_account_locked";
	public static string GAMEDATA_FORVERDATA_NET_TIME="_f_net_time";
	public static string GAMEDATA_FORVERDATA_TIMER_TIME="_f_timer_time";
	
	public static string GAMEDATA_FORVERDATA_ADVERTISING_NUM = "_f_advertising_num";
	public static string GAMEDATA_FORVERDATA_ADVERTISING_TIME = "_f_advertising_time";
	public static string GAMEDATA_FORVERDATA_TOTAL_ADVERTISING_SPONSOR = "_f_advertising_sponsor";
	
	public static string GAMEDATA_FORVERDATA_EXTRA_OFFLINE_AWARD = "_f_off_ex_award";
	public static string GAMEDATA_FORVERDATA_START_OFFLINE_TIME = "_f_off_time";
	public static string GAMEDATA_FORVERDATA_LAST_AWARD_TIME = "_f_off_lasttime";
	public static string GAMEDATA_FORVERDATA_OFFLINE_PLAYERID = "_f_off_playid";
	
	public static string GAMEDATA_FORVERDATA_CLOUND_ACCOUNT = "_f_clound_account";
	public static string GAMEDATA_FORVERDATA_CLOUND_PASSWORD = "_f_clound_password";
	public static string GAMEDATA_FORVERDATA_CLOUND_UUID = "_f_clound_uuid";
	public static string GAMEDATA_FORVERDATA_CLOUND_UPLOAD_UUID = "_f_clound_upload_uuid";
	public static string GAMEDATA_FORVERDATA_CLOUND_LAST_UP_TIME = "_f_clound_up_time";
	public static string GAMEDATA_FORVERDATA_CLOUND_LAST_DOWN_TIME = "_f_clound_down_time";
	
	public static string GAMEDATA_FORVERDATA_SNOW_FRIENDSHIP = "_f_snow_friendship";
	
	public static string GAMEDATA_FORVERDATA_TITLE_ID ="_f_title_id";
	/// <summary>
	/// The salary key carries the "_f_title_" start of the title keys, so a prefix match on
	/// "_f_title_" also covers it.
	/// </summary>
	public static string GAMEDATA_FORVERDATA_LAST_SALARY_TIME ="_f_title_last_salary_time";
	public static string GAMEDATA_FORVERDATA_EXIST_MASTER = "_f_exist_master";
	public static string GAMEDATA_FORVERDATA_RESTORE_DIFFICULTY ="_f_restore_difficulty";
	
	public static string GAMEDATA_FORVERDATA_FIVE_STAR ="_f_five_star";
	
	public static string GAMEDATA_FORVERDATA_TIMEGIFT_TIME ="_f_timegift_time";
	public static string GAMEDATA_FORVERDATA_TIMEGIFT_ID ="_f_timegift_id";
	public static string GAMEDATA_FORVERDATA_TIMEGIFT_NUM ="_f_timegift_num";
	//====================================================

	/// <summary>
	/// 角色数据模块
	/// </summary>


	public static string GAMEDATA_MYDATA_USEITEM_POS="_pos";
	/// <summary>
	/// "_pos" is also the text of ITEMDATA_POS, SKILLDATA_POS and MERCENARY_POS, and "_itemid"
	/// matches ITEMDATA_ITEMID.
	/// </summary>
	public static string GAMEDATA_MYDATA_USEITEM_ITEMID="_itemid";

	/// <summary>
	/// "gd_mydata" is the one "gd_"-style key among the per-hero group. Every other key in this
	/// group is a short underscore name.
	/// </summary>
	public static string GAMEDATA_MYDATA_GAMEDATA_STR="gd_mydata";

	public static string GAMEDATA_MYDATA_HERODATA_LEVEL="_level";
	/// <summary>
	/// The hero experience key is "_exps" with a trailing s, while item and mercenary experience
	/// are "_exp". Making them match would move hero experience to a different key from where it is
	/// already stored.
	/// </summary>
	public static string GAMEDATA_MYDATA_HERODATA_EXP="_exps";
	public static string GAMEDATA_MYDATA_HERODATA_PLAYERID="_playerid";
	public static string GAMEDATA_MYDATA_HERODATA_STRENGTH_NUM="_strength_num";
	public static string GAMEDATA_MYDATA_HERODATA_AGILITY_NUM="_agility_num";
	public static string GAMEDATA_MYDATA_HERODATA_INTELLIGENCE_NUM="_intelligence_num";
	
	public static string GAMEDATA_MYDATA_HERODATA_SHOP_TIME="_shop_time";
	public static string GAMEDATA_MYDATA_HERODATA_SKILLSHOP_TIME="_skillshop_time";
	public static string GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_TIME="_secret_shop_time";
	public static string GAMEDATA_MYDATA_HERODATA_MERCENARYSHOP_TIME="_mercenary_shop_time";
	
	/// <summary>
	/// The value "_secret_refresh_num" leaves out "shop", so a search for "_secret_shop" matches
	/// only the shop-time key above.
	/// </summary>
	public static string GAMEDATA_MYDATA_HERODATA_SECRET_SHOP_REFRESH_NUM="_secret_refresh_num";
	
	public static string GAMEDATA_MYDATA_HERODATA_SKILL_POINT="_skillpoint";
	public static string GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_TIME="_space_shop_time";
	public static string GAMEDATA_MYDATA_HERODATA_SPACE_SHOP_REFRESH_NUM="_space_refresh_num";
	
	public static string  GAMEDATA_MYDATA_HERODATA_EQUIP="_equip";
	public static string GAMEDATA_MYDATA_HERODATA_ITEM="_item";
	public static string GAMEDATA_MYDATA_HERODATA_SKILL="_skill";
	public static string GAMEDATA_MYDATA_HERODATA_SHOP="_shop";
	public static string GAMEDATA_MYDATA_HERODATA_SKILLSHOP="_skillshop";
	public static string GAMEDATA_MYDATA_HERODATA_SECRET_SHOP="_secretshop";
	/// <summary>
	/// The shop value "_fuwenshop" and the rune data key "_fuwen" further down share the start
	/// "_fuwen", so "_fuwenshop" passes a prefix match on "_fuwen".
	/// </summary>
	public static string GAMEDATA_MYDATA_HERODATA_FUWEN_SHOP="_fuwenshop";
	public static string GAMEDATA_MYDATA_HERODATA_SPACE_SHOP="_spaceshop";
	
	public static string GAMEDATA_MYDATA_HERODATA_PETDATA="_pet";
	
	public static string GAMEDATA_MYDATA_HERODATA_MERCENARY="_mercenary";
	public static string GAMEDATA_MYDATA_HERODATA_MERCENARY_SHOP="_mercenary_shop";
	
	public static string GAMEDATA_MYDATA_HERODATA_MERCENARY_FIGHT_POS="_fight_pos";
	
	public static string GAMEDATA_MYDATA_HERODATA_OFFLINE="_offline";
	/// <summary>
	/// "_wenshen" is the start of "_wenshen_lv", "_wenshen_exp" and "_wenshen_soul" at the end of
	/// this class, so a StartsWith test on it also matches those.
	/// </summary>
	public static string GAMEDATA_MYDATA_HERODATA_WENSHEN="_wenshen";	
	
	public static string GAMEDATA_MYDATA_HERODATA_EXTRA_LEVEL="_extralevel";
	public static string GAMEDATA_MYDATA_HERODATA_EXTRA_SKILL_LEVEL="_extra_skilllevel";
	
	
	public static string GAMEDATA_MYDATA_HERODATA_REFRESH_MERCENARY_NUM="_refresh_mercenary_num";
	
	
	/// <summary>
	/// "_data" is the most generic value here. It is also the ending of "_gamedata", so a suffix
	/// match on "_data" would hit both.
	/// </summary>
	public static string GAMEDATA_MYDATA_GODROAD_DATA="_data";
	
	public static string GAMEDATA_MYDATA_TANXIAN_DATA="_tanxian";
	
	public static string GAMEDATA_MYDATA_STORY_DATA="_mainstory";
	public static string GAMEDATA_MYDATA_COLLECT_DATA="_collect";
	
	public static string GAMEDATA_MYDATA_ATTRDATA_DATA="_extraattr";
	public static string GAMEDATA_MYDATA_FUWEN_DATA="_fuwen";
	public static string GAMEDATA_MYDATA_SPECIALWEAPON_QUALITY="_sw_quality";
	public static string GAMEDATA_MYDATA_SPECIALWEAPON_EXP="_sw_exp";
	public static string GAMEDATA_MYDATA_SPECIALWEAPON_CHALLENGE="_sw_challenge";
	public static string GAMEDATA_MYDATA_RELICE_DATA_RED_LEVEL="_red_level";
	public static string GAMEDATA_MYDATA_RELICE_DATA_RED_EXP="_red_exp";
	public static string GAMEDATA_MYDATA_RELICE_DATA_GREEN_LEVEL="_green_level";
	public static string GAMEDATA_MYDATA_RELICE_DATA_GREEN_EXP="_green_exp";
	public static string GAMEDATA_MYDATA_RELICE_DATA_YELLOW_LEVEL="_yellow_level";
	public static string GAMEDATA_MYDATA_RELICE_DATA_YELLOW_EXP="_yellow_exp";
	/// <summary>
	/// "_key" and "_value" are also the texts of the item attribute keys below and of TAROT_KEY and
	/// TAROT_VALUE above.
	/// </summary>
	public static string GAMEDATA_MYDATA_ATTRDATA_KEY="_key";
	public static string GAMEDATA_MYDATA_ATTRDATA_VALUE="_value";
	
	public static string GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_KEY="_key";
	public static string GAMEDATA_MYDATA_ITEMDATA_ITEMATTR_VALUE="_value";
	public static string GAMEDATA_MYDATA_ITEMDATA_ITEMID="_itemid";
	public static string GAMEDATA_MYDATA_ITEMDATA_NUM="_num";
	public static string GAMEDATA_MYDATA_ITEMDATA_QUALITY="_quality";
	public static string GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL="_extraskill";
	/// <summary>
	/// "_extraskill2" and "_extraskill3" both begin with "_extraskill", so a StartsWith test on the
	/// first extra-skill key is true for all three.
	/// </summary>
	public static string GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL2="_extraskill2";
	public static string GAMEDATA_MYDATA_ITEMDATA_EXTRASKILL3="_extraskill3";
	public static string GAMEDATA_MYDATA_ITEMDATA_POS="_pos";
	/// <summary>
	/// The stored text is "_fumo", matching the HAS_FUMO key "_has_fumo" rather than the CHONGZHU
	/// in the constant's name. When searching saved data, look for "_fumo".
	/// </summary>
	public static string GAMEDATA_MYDATA_ITEMDATA_CHONGZHU="_fumo";
	public static string GAMEDATA_MYDATA_ITEMDATA_EQUIP_LEVEL="_equiplevel";
	/// <summary>
	/// "_fumo_num" begins with "_fumo", so a prefix match on the key above also matches this count.
	/// </summary>
	public static string GAMEDATA_MYDATA_ITEMDATA_CHONGZHU_NUM="_fumo_num";
	public static string GAMEDATA_MYDATA_ITEMDATA_JEWEL="_jewel";
	public static string GAMEDATA_MYDATA_ITEMDATA_HAS_HOLE="_has_hole";
	public static string GAMEDATA_MYDATA_ITEMDATA_HAS_FUMO="_has_fumo";
	public static string GAMEDATA_MYDATA_ITEMDATA_HAS_LOCKED="_has_locked";
	public static string GAMEDATA_MYDATA_ITEMDATA_IS_SPECIAL="_is_special";
	
	public static string GAMEDATA_MYDATA_ITEMDATA_EXP="_exp";
	
	public static string GAMEDATA_MYDATA_ITEMDATA_SAVE_STRING="_savestring";
	
	public static string GAMEDATA_MYDATA_ITEMDATA_ITEMATTR="_attr";
	
	/// <summary>
	/// The skill id is filed as "_skillupid", not "_skillid". The level, position and new-flag keys
	/// reuse "_level", "_pos" and "_isnew", which other groups also use.
	/// </summary>
	public static string GAMEDATA_MYDATA_SKILLDATA_ID="_skillupid";
	public static string GAMEDATA_MYDATA_SKILLDATA_LEVEL="_level";
	public static string GAMEDATA_MYDATA_SKILLDATA_POS="_pos";
	public static string GAMEDATA_MYDATA_SKILLDATA_ISNEW="_isnew";
	
	
	public static string GAMEDATA_MYDATA_MERCENARY_ID="_mercenaryid";
	public static string GAMEDATA_MYDATA_MERCENARY_LEVEL="_level";
	/// <summary>
	/// Mercenary level and experience use "_level" and "_exp", the same texts as hero skill level
	/// and item experience.
	/// </summary>
	public static string GAMEDATA_MYDATA_MERCENARY_EXP="_exp";
	
	public static string GAMEDATA_MYDATA_MERCENARY_UNACTIVE_SKILL="_unactive_skill";
	
	public static string GAMEDATA_MYDATA_MERCENARY_HP="_hp";
	public static string GAMEDATA_MYDATA_MERCENARY_ATTACK="_attack";
	public static string GAMEDATA_MYDATA_MERCENARY_DEFENCE="_defence";
	/// <summary>
	/// Each rate key is its base stat key plus "_rate". For example, "_hp" + "_rate" gives
	/// "_hp_rate", so "_hp" is a prefix of "_hp_rate".
	/// </summary>
	public static string GAMEDATA_MYDATA_MERCENARY_HP_RATE="_hp_rate";
	public static string GAMEDATA_MYDATA_MERCENARY_ATTACK_RATE="_attack_rate";
	public static string GAMEDATA_MYDATA_MERCENARY_DEFENCE_RATE="_defence_rate";
	
	public static string GAMEDATA_MYDATA_MERCENARY_POS="_pos";
	public static string GAMEDATA_MYDATA_MERCENARY_UNACTIVE_UP="_up";
	
	public static string GAMEDATA_MYDATA_SRCRETSHOP_ID="_id";
	public static string GAMEDATA_MYDATA_SRCRETSHOP_ITEMDATA="_itemdata";
	
	
	/// <summary>
	/// The secret shop, space shop and exploration keys all use "_id", and both shops use
	/// "_itemdata", so each shop's data needs its own record.
	/// </summary>
	public static string GAMEDATA_MYDATA_SPACESHOP_ID="_id";
	public static string GAMEDATA_MYDATA_SPACESHOP_ITEMDATA="_itemdata";
	
	public static string GAMEDATA_MYDATA_TANXIAN_ID="_id";
	public static string GAMEDATA_MYDATA_TANXIAN_TIMES="_times";
	public static string GAMEDATA_MYDATA_TANXIAN_MULTI="_multi";

	/// <summary>
	/// "_mercenary_buy" begins with "_mercenary", the hero mercenary key, as do "_mercenary_shop"
	/// and "_mercenary_shop_time".
	/// </summary>
	public static string GAMEDATA_MYDATA_MERCENARY_BUY="_mercenary_buy";

	public static string GAMEDATA_MYDATA_WENSHEN_LEVEL="_wenshen_lv";
	public static string GAMEDATA_MYDATA_WENSHEN_EXP="_wenshen_exp";
	public static string GAMEDATA_MYDATA_WENSHEN_SOUL="_wenshen_soul";

}




/// <summary>
/// One saved entry, holding a type tag and four typed value slots. Nothing in the class says which
/// slot belongs to which tag value.
/// </summary>
public class GameDataSave{
	/// <summary>
	/// A free-text type name. The class puts no limit on its content, and it may be null.
	/// </summary>
	public string dataType;
	/// <summary>
	/// A raw byte tag stored as a plain byte, so, unlike the value slots, it is held in memory
	/// without encoding.
	/// </summary>
	public byte byValueType;

	/// <summary>
	/// The ObscuredByte, ObscuredInt, ObscuredFloat and ObscuredString types keep their value
	/// encoded in memory and convert implicitly to and from byte, int, float and string. Each slot
	/// starts out holding its type's default value.
	/// </summary>
	public ObscuredByte byValue;
	public ObscuredInt nValue;
	public ObscuredFloat fValue;
	public ObscuredString sValue;

	/// <summary>
	/// Unlike the four slots above, this double and the bool below are plain types, so their memory
	/// values are not encoded.
	/// </summary>
	public double encryptVaue;
	public bool encrypt;
}
