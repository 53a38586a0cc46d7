/*
 * Gives every system one shared set of fixed values, reached as DEFINE.Name with no instance and
 * no setup call. Most entries are const, so each value is copied into the code that uses it when
 * that code is compiled, and changing one means rebuilding its users. The one derived constant,
 * the camera follow culling mask, is built from the layer constants: its hex literal is larger
 * than int.MaxValue, so unchecked reinterprets it as a negative int, and each & ~(1 << layer) then
 * clears that layer's bit (layer 8 clears the bit worth 256). The Color, Vector3, string, array
 * and Dictionary entries are plain static fields, read at run time and writable by any code, so a
 * change made through one is seen by every later reader.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// As a static class it can't be instantiated or inherited, and its static fields are set up once,
/// before any of them is first read.
/// </summary>
public static class DEFINE
{
    #region 热点窗口

    //场景中的物理层  主要为NGUI窗口、对话和剧情、遮挡信息
    public const int NGUI_LAYER_ONE = 8;        //NGUI菜单系统层
    /// <summary>
    /// Unity has layers 0 to 31, so every layer value here must stay in that range; a layer becomes
    /// a mask bit through 1 &lt;&lt; layer, so layer 9 gives 512 and layer 30 gives 1073741824.
    /// </summary>
    public const int EFFECT_LAYER = 9;          //特效层(屏蔽碰撞)
    public const int TERRAINLAYER = 10;         //场景烘焙和碰撞层
    public const int AVATAR_LAYER = 11;		    //人物层
    public const int MONSTER_LAYER = 12;        //怪物层
    public const int HOMENPC_LAYER = 14;        //场景置地NPC层
    public const int AIR_WALL = 15;             //空气墙(用于阻碍人物走动)
    public const int NPC_TRIGGER_LAYER = 16;    //用于对话和剧情触发
    public const int RELICE_LAYER = 17;         //神器所在的层
    public const int PET_LAYER = 18;            //寵物所在層
    public const int NGUI3D_LAYER = 19;         //NGUI3D菜单系统系统层
    public const int PROJECTOR = 20;            //投射层
    public const int TOUCHEFFECT = 21;          // 触摸碰撞
    public const int DROPOBJECT_LAYER = 22;     //掉落物层
    public const int DEAD_LAYER = 23;           //死亡层
    public const int NGUI_LAYER_TWO = 24;       //NGUI菜单系统层   2D
    public const int NGUI3D_LAYER_TWO = 25;     //NGUI菜单系统层   3D
    public const int SKILLCHECK__LAYER = 26;    // 用于技能位置获取
    public const int NGUI_LAYER_THREE = 29;     //NGUI菜单系统层   2D
    public const int NGUI3D_LAYER_THREE = 30;   //NGUI菜单系统层   3D

	//Tag
	public const string UNTAGGED_OBJECT_TAG = "Untagged";				//Tag未标记
	/// <summary>
	/// Tag strings must match tags defined in the project's Tag Manager exactly, case included;
	/// assigning an undefined tag to GameObject.tag throws at run time.
	/// </summary>
	public const string FLYPARTICLE_OBJECT_TAG = "FlyingObject";		//Tag飞行物标记
	public const string AVATAR_OBJECT_TAG = "Avatar";						//战士、魔导师等标记
	public const string PROTECTNPC_OBJECT_TAG = "ProtectNpc";			//要保护的NPC
	public const string OTHER_SKINNED = "OtherSkinned";					//分离的蒙皮part
	//以下特效Id不变
	public const uint DEAD_PARTICLEID = 14001;										//怪物死亡爆炸特效
	public const uint MONSTER_BRON_PARTICLED = 16000021;                            //怪物诞生特效
    public const uint AVATAR_PICKUP_GOLD_ID = 16000311;                             //拾取金币特效
    public const uint CHOOSE_DIRECTION_PARTICLEID = 11010103;                       //选择方向特效
	public const uint CHASE_PARTICLEID = 16000231;																	// NPC跟随触发特效
	public const uint HOOK_HIT_PARTICLEID = 19011501;					//被钩中出现的特效
	public const uint SELECT_NPC_PARTICLEID = 70000102;				//被选中玩家的特效
	public const uint MONSTER_BEHIT_BLOOD_ID = 19010051;             //怪物伤心吐血
    /// <summary>
    /// Sound IDs are int while the effect and camera IDs around them are uint; a non-negative int
    /// constant still converts implicitly to uint, but an int variable holding one needs a cast.
    /// </summary>
    public const int BOSS1_BACKGOUND_SOUNDID = 803;                  //龙族堡垒第一关BOSS声音
    public const int LOGIN_BACKGROUND_SOUNDID = 801;                //登陆界面背景音乐

	public const int BATTLE_WIN_SOUNDID = 402;                       //战斗胜利
	public const int BATTLE_LOSS_SOUNDID = 404;						//战斗失败

    public const int UI_CLICK_SOUNDID = 1041;                        //主城快捷按键 按钮
    public const int UI_CHECKBOX_SOUNDID = 1241;					//NGUI Checkbox按键
    /// <summary>
    /// ONE and TWO are two separate sound IDs for the rock turning, not two settings of one sound.
    /// </summary>
    public const int UI_BOXROTATION_ONE_SOUNDID = 1002;             //岩石转动
    public const int UI_BOXROTATION_TWO_SOUNDID = 1003;             //岩石转动二
	//NGUI 类别深度设置，深度常量设置后需调整相关预设中的深度值为GUIManager.SetPanelDepth(gameobject,depth);设置
	public const int NGUI_DEPTH_2D_ONE = 15;
	/// <summary>
	/// Depths rise 15, 20, 30, 65, 80, 90, alternating 2D and 3D groups; NGUI draws a panel with
	/// higher depth over a lower one, so this order decides which group covers which, and the gaps
	/// between values leave room for panels placed between groups.
	/// </summary>
	public const int NGUI_DEPTH_2D_TWO = 20;
	public const int NGUI_DEPTH_3D_ONE = 30;
	public const int NGUI_DEPTH_3D_TWO = 65;
	public const int NGUI_DEPTH_2D_THREE = 80;
	public const int NGUI_DEPTH_3D_THREE = 90;
	//副本结束相机动画
	public const uint CAMERA_GAMEOVER_BULLETTIME_ID = 1020;
	public const uint CAMERA_GAMEOVER_PULL_NEAR_ID = 1033;
	public const uint CAMERA_GAMEOVER_PULL_FAR_ID = 1050;
	/// <summary>
	/// Unlike the short camera IDs above it, this one is an eight-digit number like the particle
	/// IDs, so don't assume camera IDs share one numbering range.
	/// </summary>
	public const uint CAMERA_CRIT_EFFECTS = 60020011;

    //主角放大/缩小
    public const uint PARTNER_CAMERA_ZOOM_IN = 1037;
    public const uint PARTNER_CAMERA_ZOOM_OUT = 1038;


    //战斗结束时的特效
    public const uint HIT_RESULT_BULLET_TIME = 3001;
    public const uint HIT_RESULT_SHAKE = 3002;
    //主角死亡特效
    public const uint CAMERA_AVATER_DIE_BULLETTIME = 6001;
    public const uint CAMERA_AVATER_DIE_DARK = 6002;
    public const uint CAMERA_AVATER_DIE_BACK = 6003;
    
	//竞技场的保护目标死亡
	public const uint CAMERA_ARENA_BIRDS = 6004;

	//暴击镜头抖动
	public const uint CAMERA_CRITICAL_SHAKE = 2901;
	//受击抖动
	public const uint CAMERA_BE_CRITICAL_SHAKE = 2902;
	//战斗结束相机抖动
    public const uint CAMERA_DEAD_SHAKE = 2903;

	//相机跟随时的屏蔽层
	public const int CAMERA_FOLLOW_ORIGINAL_CULLING_MASK = unchecked((int)0xDDFFFFFF) & ~(1<<NGUI_LAYER_ONE) & ~(1<<NGUI_LAYER_TWO) & ~(1<<NGUI_LAYER_THREE) & ~(1<<NGUI3D_LAYER) & ~(1<<TOUCHEFFECT);
	//shader
	public const string SHADER_VERTLIT = "BF/Spec/Illum_Light/Bump";	
	/// <summary>
	/// Shaders are looked up by this exact string; Shader.Find returns null when no shader with
	/// that name is included in the build, so renaming a shader means changing its string here too.
	/// </summary>
	public const string SHADER_VERTLIT_ALPHA_DEPTH_ON = "MyMobile/Monster/Transparent_VertLit";
	public const string SHADER_VERTLIT_ALPHA_DEPTH_OFF= "MyMobile/Avatar AlphaVertex";
	public const string SHADER_VERTLIT_SCREEN_ADD_3000= "MyMobile/Color/Add";
	public const string SHADER_VERTLIT_SCREEN_BLEND_3000= "MyMobile/Color/Blend";
	public const string SHADER_VERTLIT_COLOR_DIFFUSE_2000= "MyMobile/Color/Diffuse";	
	public const string SHADER_VERTILT_SCREEN_BLEND_ALPHA_3000= "MyMobile/Color/Blend_Alpha";
	public const string SHADER_VERTLIT_SCREEN_BLEND_LATE_3100= "MyMobile/Color/Blend_Late";		//调色盘_无扰动效果
	public const string SHADER_VERTLIT_TIME_HART_DIFFUSE= "MyMobile/Hard/Diffuse";
	public const string SHADER_VERTLIT_DIRECTLIGHT = "MyMobile/VertexLit/DirectLight";
	public const string SHADER_VERTLIT_FULL_SCREEN_TWO = "MyMobile/Screen/Diffuse/Full_TwoTexture";
	public const string SHADER_VERTLIT_FULL_SCREEN = "MyMobile/Screen/Transparent_Full";
	public const string SHADER_VERTLIT_FULL_SCREEN_VERTIL = "MyMobile/Screen/Full";
	//副本相关shader
	public const string SHADER_VERTLIT_EFFECT_BLUR = "MyMobile/Blur";
	public const string SHADER_VERTLIT_EFFECT_FOW = "MyMobile/FogOfWar/Diffuse";
	//特殊特效
	public const string SHADER_VERTLIT_GRAY_TRANSPARENT_FULLSCREEN = "MyMobile/Gray/Transparent_FullScreen";	//黑白专场 全屏
	//UI特效
	public const string SHADER_UNLIT_TRANSPARENT_COLORED_IMAGE = "Unlit/Transparent Colored Image";
	//NGUI shader Diffse 专用
	public const string SHADER_DIFFUSE_STRONE = "MyMobile/Diffuse/Stroning";
	public const string SHADER_DIFFUSE_COLOR_BLEND = "MyMobile/Diffuse/ColorBlend";
	public const string SHADER_COLOR_ADDTIVE = "MyMobile/Color/Addtive";
	//通用怪物受击变色材质
	public const string SHADER_MONSTER_ADDCOLOR = "MyMobile/Monster/AddColor";

	//Shader 属性
	public const string SHADER_PROPERTY_ALPHACON = "_AlphaCon";
	/// <summary>
	/// Each property name must equal the name declared in the shader, character for character;
	/// setting a name the shader doesn't declare through a Material setter changes nothing visible
	/// and raises no error.
	/// </summary>
	public const string SHADER_PROPERTY_HITCOLOR= "_HitColor";	
	public const string SHADER_PROPERTY_COLOR = "_Color";
	public const string SHADER_PROPERTY_EXPAND = "_Expand";
	public const string SHADER_PROPERTY_SUBTRACTS = "_Subtract";
	public const string SHADER_PROPERTY_LIGHTPOSITION = "_LigthPos";
	public const string SHADER_PROPERTY_LIGHTCOLOR = "_LigthColor";
	public const string SHADER_PROPERTY_INTENSITY = "_Intensity";

	//法师复活技能（5199）的（技能id = 5199+角色职业）
	public const uint AVATAR_RESURRECT_SKILL =51990101;

	#endregion

	//新添加各种其他接口的全局定义

	//scene_list * BEIDONG_BUFF_NUM 是否需要自动释放除普通攻击外后五个技能	
	public const int MAX_BEIDONG_SKILL_NUM = 6;  //需要按照 name_avatar.csv 内的 前六个技能为自动释放 的配置

	//50017 无敌状态，隐藏状态，不可恢复行动状态属于持续不能动buff
	public const uint FOREVER_ENDURE_BUFF_ID = 9008;
	/// <summary>
	/// No two buff constants here share a value, so they can serve as distinct case labels in one
	/// switch; 1030 and 1031 sit apart from the 9000-range IDs.
	/// </summary>
	public const uint AVATAR_BEHIT_INVINCIBILITY_BUFF_ID = 9009;				//主角被击无敌ID
	public const uint FOREVER_INVINCIBILITY_BUFF_ID = 9002;					//主角无敌BUFF
	public const uint FOREVER_INVINCIBILITY_HIDE_BUFF_ID = 9001;				//主角隐藏无敌BUFF
	public const uint FOREVER_STUN_BUFF_ID = 9024;							//主角回退中状态（不可攻击可受伤害冲不动）
	public const uint BOSS_WEAKNESS_BUFF_ID = 1030;							//BOSS后摇状态  区别主角的的BOSS
	public const uint BIRTH_BUFF_ID = 9020;									//怪物出生被击BUFF
	public const uint LAST_STUN_BUFFID = 1031;							//副官技能受击无敌buffID

	//默认循环技能
	public const uint AVATAR_BASE_AI_ID = 1008;								//基础战斗
	/// <summary>
	/// AI IDs are uint like the buff IDs, so they compare directly with uint fields without a cast.
	/// </summary>
	public const uint AVATAR_AUTOSKILL_AI_ID = 1038;
	public const uint MERCENARY_BASE_AI_ID = 1036;

	/// <summary>
	/// ALLY_CHASE_DISTANCE (3) is six times BASENPC_STOP_DISTANCE (0.5), so an ally starts chasing
	/// well before it would count as stopped next to its target.
	/// </summary>
	public const float ALLY_CHASE_DISTANCE = 3f;					//友军追踪距离
	public const float BASENPC_STOP_DISTANCE = 0.5f;				//怪物与目标的最近距离（奔跑的时候）
	
	/// <summary>
	/// The ratio of these two is 4:3 (1024 / 768 ≈ 1.333).
	/// </summary>
	public const float STANDARD_WIDTH = 1024f;						//渲染标准的宽度
	public const float STANDARD_HEIGHT = 768f;						//渲染标准的高度

	public const uint DEFAULT_IMMEDIATE_TURN_DISTANCE = 5; // 转向节点的距离在此值内，将不进行渐渐转向

	public const float AVATAR_ATTACK_CHASE_DISTANCE = 2.5f;			//人物主动攻击停靠的距离

    //虚拟道具ID
	public const uint ITEM_EXP			= 41900104;	//经验
	public const uint ITEM_GOLD			= 41900101;	//金币
	public const uint ITEM_DIAM			= 41900102;	//钻石
	public const uint ITEM_DIAM_FREE	= 41900103;	//绑定钻石
    /// <summary>
    /// Declared int while the virtual item IDs around it are uint; as an in-range constant it still
    /// converts implicitly to uint, and comparing it with a uint variable promotes both sides to
    /// long, so the comparison still works.
    /// </summary>
    public const int ITEM_BLOODDIAM = 41900107;	//血晶
	public const uint ITEM_LOTTERY_MONEY= 41900105;	//抽奖币
	public const uint ITEM_DOUBLE_SPEED= 41900106;	//双倍加速符
	public const uint ITEM_DROP_NUM= 41900108;	//最小掉落物组数量
	public const uint ITEM_DROP_RATE_100= 41900109;	//掉落概率倍率万分比
	public const uint ITEM_DROP_RATE_10000= 41900110;	//掉落概率倍率万分比额外加成
	public const uint ITEM_DROP_RATE_0= 41900111;	//掉落概率倍率万分比废除
    public const uint ITEM_BEST_EQUIP = 41900112;   //时装混合道具
    /// <summary>
    /// GOD_ROAD_ITEM_ID further down has the same value, 49000007, so both names refer to one item
    /// and can't both be case labels in one switch.
    /// </summary>
    public const uint ITEM_GOD_SHARD = 49000007;    //神石道具
    public const uint ITEM_RELICE_RED = 49000008;    //神器红色道具
    public const uint ITEM_RELICE_GREEN = 49000009;    //神器绿色道具
    public const uint ITEM_RELICE_YELLOW = 49000010;    //神器黄色道具
    public const uint ITEM_LEVEL_LIMIT = 42000001;  //等级解封道具
	public const uint ITEM_SKILL_LIMIT = 42000002;	//技能解封道具
	/// <summary>
	/// ITEM_MERCENARY_PROMOTION_PASS below also equals 43000023 but is int, so the two names denote
	/// one item with different types.
	/// </summary>
	public const uint ITEM_MERCENARY_FATE = 43000023;	//友情值
    public const uint ITEM_GOD_KEY = 49000103;  //主神界钥匙
	public const uint ITEM_SUIT_JEWEL = 90000001; //宝石
	public const uint ITEM_SUIT_FUWEN = 90000002;	//符文
	public const uint ITEM_SUIT_WEAPON = 90000003;	//武器
	public const uint ITEM_SUIT_GOD = 90000004;	//天赋
	public const uint ITEM_SUIT_FULL_LEVEL = 90000005;	//满级
	public const uint MERCENARY_BEST_MAKE = 90000006;	//5星副官一键培养

	/// <summary>
	/// The 910000xx currency IDs pair with the *_SHOP_ID entries in the 4000 range by name, not by
	/// arithmetic: HERO_GIFT ends in 03 but HERO_GIFT_SHOP_ID is 4002, so look pairs up by name.
	/// </summary>
	public const uint ITEM_GIFT = 91000001;	// 逍遥币
	public const uint ITEM_GIFT_FIRST = 91000002;	//礼包首冲礼包专属逍遥币
	public const uint HERO_GIFT = 91000003;	// 英雄礼包专属逍遥币
	public const uint YIRUISI_GIFT = 91000004;	// 伊芮斯之心礼包专属逍遥币
	public const uint MERCENARY_GIFT = 91000005;	//副官解封礼包专属逍遥币	
	public const uint OFFLINE_GIFT = 91000006;	//离线奖励翻倍专属逍遥币	
    public const uint GIFT_XINXIN = 91000007;	//心心相印礼包专属逍遥币	
    public const uint GIFT_JINJIE = 91000008;	//进阶礼包专属逍遥币	
	public const uint GIFT_WANGZHE = 91000009;	// 王者礼包专属逍遥币
	public const uint GIFT_CHAOFAN = 91000010;	//超放礼包专属逍遥币		

    public const uint GIFT_LEVELUP = 91000011;	//等级礼包专属逍遥币	

    public const uint GIFT_LUCKY = 91000012;	//幸运礼包专属逍遥币	

    public const uint GIFT_SENIOR_LUCKY = 91000013;	//高级幸运礼包专属逍遥币

	public const uint GIFT_TOP_LUCKY = 91000014;	//最高级幸运礼包专属逍遥币
	public const uint GIFT_DIYA = 91000015;	//第压礼包专属逍遥币
    public const uint GIFT_TILIAN = 91000016;	//体验礼包专属逍遥币

	/////////////////////////		区分渠道或不太重要的礼包专属逍遥币   不对应商品表 内不添加 不必提前制作活动,活动时间读取该商品对应的限购类型
	public const uint WHITE_ACCOUNT = 92000001;	//名单开通货币
	public const uint BLACK_ACCOUNT = 92000002;	//名单移除货币
	public const uint UNLOCK_ALL = 93000001; //免费解锁副本全部内容
	public const uint UNLOCK_HERO = 93000002; //解锁副官等级上限

	public const uint SUPER_MEN= 93000003;	//超凡代言


	/// <summary>
	/// The last digit here matches the last digit of the TIME_GIFT_*_SHOP_ID of the same name
	/// (94000001 with 6001, up to 94000006 with 6006).
	/// </summary>
	public const uint TIME_GIFT_DROPRATE = 94000001;	//24小时掉落加成礼包
	public const uint TIME_GIFT_EXP = 94000002;	//24小时经验加成礼包
	public const uint TIME_GIFT_QUALITY = 94000003;	//24小时装备品质加成礼包
	public const uint TIME_GIFT_DROPRATE_LONGTIME = 94000004;	//长时掉落加成礼包
	public const uint TIME_GIFT_EXP_LONGTIME = 94000005;	//长时经验加成礼包
	public const uint TIME_GIFT_QUALITY_LONGTIME = 94000006;	//长时装备品质加成礼包

	/// <summary>
	/// ITEM_HP and ITEM_MP hold the same values as IMTE_POTION_HP_ID and IMTE_POTION_MP_ID further
	/// down, so either name finds the same potion.
	/// </summary>
	public const int ITEM_HP			= 48000007;	// 生命药水
	public const int ITEM_MP			= 48000008;	// 魔法药水
	public const int ITEM_MERCENARY_REFRESH_ID= 49000018;	//副官商店魔石刷新花费道具Id
	public const int ITEM_MISSION_AWARD			= 43000018; //每日任务宝箱道具Id
	public const int ITEM_MERCENARY_PROMOTION_PASS= 43000023;   //解除副官阵营限制道具



    //Avatar Control -item12
    public const float DEFAULT_TURN_SPEED = 6;				// 默认转身速度 	
    /// <summary>
    /// At 0.1 s the check runs ten times per second of game time if it is repeated on this
    /// interval.
    /// </summary>
    public const float NPC_ATTACK_JUDGE_TIME = 0.1f;               //NPC是否达到攻击态的检测时间
    public const float TRUSTEESHIP_CHECK_RADIUS = 10.0f;             //自动战斗中查找怪物半径

	
	//体积光
	public const string OBJECT_NAME_AUDIOSOURCE= "AudioSource";          

    //路基操作动画
    public const float BASE_ADDMP_SPEED = 4f;            //基础补魔速度


	public const uint OTHER_CAMERA_ID = 1080u; //废弃的相机--可代替其他相机
	#region 路径设置

	// 这里以下为ResourcesData路径,AssetBundle 加载使用的原始路径,注意大小写
	public const string ASSETBUNDLE_PATH_TEXTURE = "resources/uiresources/texture/";
	/// <summary>
	/// ASSETBUNDLE_PATH_TEXTURE and ASSETBUNDLE_PATH_FOG_PASS end with '/', so a file name is
	/// appended to them directly; the other paths name single files and are used as they stand.
	/// </summary>
	public const string ASSETBUNDLE_PATH_CAMERA_EFFECT_SHELTER ="resources/effect/camera/camera_yun.x" ; 				//相机特效
	public const string ASSETBUNDLE_PATH_GUANGMU = "resources/effect/other/other_guangmu.x";
	public const string ASSETBUNDLE_PATH_CHUANSONG1 = "resources/cardbackground/prefab/building/chuansongmen.x";					//传送门资源1
	public const string ASSETBUNDLE_PATH_CHUANSONG2 = "resources/cardbackground/prefab/building/chuansongmen2.x";					//传送门资源2
	public const string ASSETBUNDLE_PATH_RAIN = "resources/effect/other/weather_rain.x";					//下雨粒子
	public const string ASSETBUNDLE_PATH_SNOW = "resources/effect/other/weather_snow.x";					//下雪粒子



	public const string ASSETBUNDLE_PATH_FOG = "resources/effect/texture/fow.tex";								//黑雾texture
	public const string ASSETBUNDLE_PATH_FOG_PASS = "resources/effect/texture/";								//黑雾texture
	public const string ASSETBUNDLE_PATH_TEXTURE_STRONE = "resources/effect/texture/zhuchengdiaoxiang.tex";		//地面texture
	public const string ASSETBUNDLE_PATH_TEXTURE_TIME = "resources/effect/texture/zhucheng_diaoxiang_liuguang.tex";		//地面texture

	#endregion

	/// <summary>
	/// Color is a struct kept in a writable static field, so DEFINE.MATERIAL_COLOR_HARD_GOLD.r = 0
	/// changes the shared value for every later reader, while a copy placed in a local variable
	/// changes only that copy; components use Unity's 0 to 1 range.
	/// </summary>
	public static Color MATERIAL_COLOR_HARD_GOLD = new Color (0.7961f, 0.8078f, 0.0078f, 1f);
	public static Color MATERIAL_COLOR_HARD_BLUE	= new Color(0.0745f,0.1569f,1F,1F);

	/// <summary>
	/// Being a plain field, this doesn't change Physics.gravity by itself; it only acts where code
	/// applies it. Its magnitude of 20 is about twice Unity's default of 9.81.
	/// </summary>
	public static Vector3 UNITY_SYSTEM_GRAVITY = new Vector3(0,-20,0);			// 人物重力

	/// <summary>
	/// The equip and item icon paths hold the same string, so both kinds of icon come from one
	/// folder; every path here ends in '/', so an icon name is appended directly.
	/// </summary>
	public static string DEFUALT_EQUIP_ICON_PATH = "resources/uiresources/texture/itemicon/";							// 装备图标路径
	public static string DEFUALT_ITEM_ICON_PATH = "resources/uiresources/texture/itemicon/";							// 道具图标路径
	public static string DEFUALT_PARTNER_ICON_PATH = "resources/uiresources/texture/headicon/";						// 伙伴图标路径
	public static string AVATAR_SKILL_ICON_PATH = "resources/uiresources/texture/skillicon/";						// 技能图标路径
	public static string DEFUALT_PUBLIC_ICON_PATH = "resources/uiresources/texture/public/";						// 公共图标路径
	public static string DEFUALT_TAROT_ICON_PATH = "resources/uiresources/texture/tarot/";						    //   Tarot图标路径
	public static string DEFUALT_TITLE_ICON_PATH = "resources/uiresources/texture/title/";						    //  称号图标路径

	/// <summary>
	/// Same string as ASSETBUNDLE_PATH_TEXTURE, but as a static field it can be reassigned at run
	/// time, while the const can't.
	/// </summary>
	public static string DEFUALT_TEXTURE_PATH = "resources/uiresources/texture/";						// 背景路径

	/// <summary>
	/// A bare texture name with no folder or extension, so a caller must add the folder it loads
	/// from.
	/// </summary>
	public static string LOADING_DEFAULT_TEXTURE = "loading_01";

	// 构成 iconName + _small
	public static string[] ITEM_FRAME_NAME	= new string[]{"floor_card_copper1", "floor_card_green1", "floor_card_blue1" , "floor_card_purple1" , "floor_card_gold1" , "floor_card_darkgold1", "floor_card_red", "floor_card_cyan"};
	/// <summary>
	/// ITEM_FRAME_NAME, EQUIP_QULITY_ITEM_ICON, EQUIP_QULITY_ITEM_FROOL and TRANSFORM_QUALITY_FLOOR
	/// each have 8 entries in the same colour order, so one quality index picks the matching sprite
	/// from any of them; index 3 gives the purple entry in each.
	/// </summary>
	public static string[] EQUIP_QULITY_ITEM_ICON	= new string[]{"floor_card_copper3", "floor_card_green3", "floor_card_blue3" , "floor_card_purple3" , "floor_card_gold3" , "floor_card_darkgold3", "floor_card_red3", "floor_card_cyan"};
	public static string[] EQUIP_QULITY_ITEM_FROOL = new string[]{"floor_small_copper1", "floor_small_green1", "floor_small_blue1" , "floor_small_purple1" , "floor_small_gold1" , "floor_small_darkgold1", "floor_small_red", "floor_small_cyan"};
	
	/// <summary>
	/// At indexes 0 and 5 this array uses white and orange where the floor_card arrays use copper
	/// and darkgold; the other positions use the same colour words.
	/// </summary>
	public static string[] TRANSFORM_QUALITY_FLOOR = new string[]{"transfer_white", "transfer_green", "transfer_blue", "transfer_purple", "transfer_gold", "transfer_orange", "transfer_red", "transfer_cyan"};

	/// <summary>
	/// The PROTECT arrays have only 7 entries and stop before cyan, so index 7, valid in the arrays
	/// above, throws IndexOutOfRangeException here.
	/// </summary>
	public static string[] PROTECT_QULITY_FROOL = new string[]{"floor_small_copper1", "floor_small_green1", "floor_small_blue1" , "floor_small_purple1" , "floor_small_gold1" , "floor_small_darkgold1", "floor_small_red"};

	/// <summary>
	/// None of these arrays is readonly, so any code can replace the array or overwrite one of its
	/// entries for every later reader.
	/// </summary>
	public static string[] PROTECT_QULITY_ICON = new string[]{"floor_card_copper3", "floor_card_green3", "floor_card_blue3" , "floor_card_purple3" , "floor_card_gold3" , "floor_card_darkgold3", "floor_card_red3"};

	#region Mathf Define
	/// <summary>
	/// Compared with ==, these match only lower case; bool.ToString() returns "True", which doesn't
	/// equal TRUE.
	/// </summary>
	public const string TRUE							= "true";						// 模块开启
	public const string FALSE							= "false";						// 模块关闭

	/// <summary>
	/// As a time scale this stays above zero: at 60 fps a frame's scaled delta becomes about
	/// 0.00000017 s instead of exactly 0.
	/// </summary>
	public const float FLOAT_PAUSE_TIMESCALE 			= 0.00001f;						// 近似于停止
	public const float GUIDEDISTANCE 					= 20;							// NPC指引距离
	public const float COMBO_ATTACK_KEEPING_TIME 		= 4;							// Combo攻击连击间断时间 保证技能释放时间有富余
	public const float ANIMATOR_FADE_TIME 				= 0.05f;						// 动画切换混合时间
	/// <summary>
	/// If both ends are counted, the range covers 17 IDs (10117 − 10101 + 1).
	/// </summary>
	public const int START_AVATAR_ID 					= 10101;						// 开始生成角色ID
	public const int END_AVATAR_ID 						= 10117;						// 结束生成角色ID
	public const int PROTECT_MAP_ID 					= 1001;
	
	public const int HOME_MAP_ID 						= 1000;
	public const float NPC_REMAINING_DISTANCE 			= 4;							// NPC查找剩余距离
	public const int AVATAR_COMBO_TIME	 				= 3;							// 组合连击次数
	public const int TAROT_RESET_PRICE	 				= 50;							// Tarot重置价钱	
	/// <summary>
	/// 1001 is also the value of PROTECT_MAP_ID, CHALLENGE_PROTECT_ID, GOD_ROAD_START_ID and
	/// MAIN_STORY_ID, so a bare 1001 in code can't be traced to one of them; refer to these by
	/// name.
	/// </summary>
	public const int CHALLENGE_PROTECT_NORMAL_ID		= 1001;							// 启迪副本-普通难度ID
	public const int CHALLENGE_PROTECT_HARD_ID		    = 1002;							// 启迪副本-困难难度ID
	public const int CHALLENGE_PROTECT_HELL_ID		    = 1003;							// 启迪副本-地狱难度ID
	
	public const int PROTECT_UP_HP_VALUE				= 200;							// 守护神提升生命值
	public const int PROTECT_UP_DEFENCE_VALUE			= 6;							// 守护神提升防御值
	public const int PROTECT_UP_HPRATE_VALUE			= 2;							// 守护神提升恢复值
	public const int BAG_MAX_ITEM_NUM					= 100;							// 每个格子的道具上限
	public const int CHALLENGE_PROTECT_ID				= 1001;							// 启迪挑战ID
	public const int CHALLENGE_TOWER_ID					= 2001;							// 通天塔挑战ID
	/// <summary>
	/// CHALLENGE_FORVER_ID and CHALLENGE_MERCENARY_TRIAL both equal 3001, so code testing this ID
	/// can't tell the two challenges apart, and both can't be case labels in one switch.
	/// </summary>
	public const int CHALLENGE_FORVER_ID				= 3001;							// 永恒挑战ID
	public const int CHALLENGE_MERCENARY_TRIAL			= 3001;							// 副官试炼挑战ID
	/// <summary>
	/// With 16 per page, 40 entries take 3 pages (40 / 16 rounded up).
	/// </summary>
	public const int DEPOT_NUM_PER_PAGE					= 16;							// 官员阵营每页数量
	public const int MISSION_REFRESH_DIAMOND			= 50;							// 任务刷新消耗钻石
	public const int SKILL_DEFAULT_MAX_LEVEL			= 30;							// 技能默认上限		
    public const int PLAYER_DEFAULT_MAX_LEVEL = 100;                            //玩家默认上限	
    public const int TOWER_NUM_EVERYDAY = 3;                                     //通天塔每个周期的可挑战次数
    public const int TOWER_BUY_NUM_PRICE = 100;                                 //通天塔购买一次可挑战的需钻石
    public const int LOTTERY_ONCE_PRICE = 50;                                   //抽奖一次需要钻石 
    public const int LOTTERY_ONCE_LOTTERY_PRICE = 10;                            //抽奖一次需要抽奖道具	
    public const int EQUIP_STRENGTH_HOLE_ITEM_ID = 44000031;                    //装备强化开孔道具ID
    public const int JEWEL_HECHENG_MATERIAL_ITEM_ID = 44000032;                 //宝石合成天书材料ID
    
    public const int MAX_MERCENARY_NUM = 10;                                    //副官阵营最大人数
    /// <summary>
    /// The gap to MAX_MERCENARY_STAR is 8 stars, from 12 up to 20.
    /// </summary>
    public const int BASE_MAX_MERCENARY_STAR = 12;                              //副官阵营副官最大你星级 可突破达到20
    public const int MAX_MERCENARY_STAR = 20;                                   //副官阵营副官最大你星级
    public const int MAX_MERCENARY_SKILL = 7;                                   //副官阵营副官最大技能数量
    public const int MAX_GOD_ROAD_NUM = 49;                                     //神之路总共关卡数
    public const int GOD_ROAD_ITEM_ID = 49000007;                               //神之路系列ItemID
    public const int GOD_ROAD_START_ID = 1001;                                  //神之路起始ID
    public const float CAMERA_STORY_NPC_RECT_X = -0.64f;                        //剧情对话镜头NPC位于右侧时中心位置的X坐标比例
    public const float ROLL_CD = 20f;                                           //翻滚持续时间
    public const float ITEM_POTION_CD = 30f;                                    //血药CD时间

    public const int IMTE_POTION_HP_ID = 48000007;                              //生命药水道具ID
    public const int IMTE_POTION_MP_ID = 48000008;                              //魔法药水道具ID
    public const float EQUIP_FUMO_VALUE = 0.05f;                                //附魔增加属性值
    public const int EQUIP_FUMO_HEAD_ITEM_ID = 49000012;                        //头盔附魔道具
    public const int EQUIP_FUMO_SHOE_ITEM_ID = 49000013;                        //锁子附魔道具
    public const int EQUIP_FUMO_NECK_ITEM_ID = 49000014;                        //项链附魔道具
    public const int EQUIP_FUMO_RING_ITEM_ID = 49000015;                        //戒指附魔道具
    public const int EQUIP_TILIAN_ITEM_ID = 49000116;                        //装备提炼道具
    /// <summary>
    /// MAX_FUMO_NUM, MAX_EXTRA_LEVEL and MAX_EXTRA_SKILL_LEVEL are byte (0 to 255), so arithmetic
    /// with them yields int, and storing a result back into a byte needs an explicit cast.
    /// </summary>
    public const byte MAX_FUMO_NUM = 10;                                        //附魔道具最大数量
    public const int MAIN_STORY_ID = 1001;                                      //主线剧情副本ID
    public const int UI_SCENE_CREATE_ROLE = 100004;
    public const byte MAX_EXTRA_LEVEL = 100;                                    //伙伴可超等级数量
    public const byte MAX_EXTRA_SKILL_LEVEL = 50;                               //伙伴技能可超等级数量

    public const int FORVER_DIFFICULTY_SKILLUP_ID = 7500001;                    //永恒难度的英雄特殊技能
    public const int BOSS_SPECIAL_SKILLUP_ID = 7500005;                         //boss难度的英雄特殊技能

    public const int MAX_BOOK_USE_NUM = 1000;                                   //一键万能书的最大使用次数
    public const int MAX_PROTECT_LEVEL = 120;                                   //守护神最大等级限制
    public const int TOTAL_PLAY_NUM = 1000;                                      //设计足够大总的播放数量

    //神石商店
    public const int MAX_FUWEN_SHOP_ITEM_LEVEL = 6;                             //神石商店配置表各物品最大等级
    public const float SHOP_REFRESH_INTERVAL_TIME = 0.5f;                       //商店最小刷新时间间隔
    public const int SECRET_SHOP_REFRESH_PRICE = 100;                            //秘密商店刷新价格
    public const int SPONSOR_SHOP_REFRESH_PRICE = 100;                          //赞助商商店刷新价格
    public const int SPACE_SHOP_REFRESH_PRICE = 50;                             //星空商店刷新需要时空碎片
    public const int ITEM_BOOK_STRENGTH_ID = 48000001;                          //力量属性加点书
    public const int ITEM_BOOK_AGILITY_ID = 48000002;                           //敏捷属性加点书
    public const int ITEM_BOOK_INTELLIGENCE = 48000003;                         //智力属性加点书
    public const int ITEM_SPACE_CURRENCY = 49000108;                            //星空币

    public const int MISSION_GET_BOX_AWARD_NEED_NUM = 10;                       //达成多少任务后可以开启宝箱
    public const int CHALLENGE_DESTINY_ID = 5001;                               //挑战命运祭坛输出统计ID
    public const int GLOBAL_HERO_SKILLUP_LEVEL = 200;                            //英雄技能全局上限
    public const int PAY_FOR_FATEFRUIT_NEED_DIAMOND = 5000;                     //购买幸运果每次需要钻石
    public const int TOTAL_PAY_CRACK_DIAMOND_NUM = 76000;                        //购买幸运果最大数量77个
    public const int MAX_LUCKY_FRUIT_NUM = 10;                                   //最大幸运果数量
    public const int MAX_CHICKEN_NUM = 10000;                                   //最大小鸡数量
    public const int LUCKY_FRUIT_LUCK_NUM = 500;                                   //幸运果增加的幸运值数量
    public const int ITEM_LUCKY_FRUIT_ID = 43000020;                            //幸运果道具ID
    public const int ITEM_CHICKEN_ID = 45010001;                                //小Q鸡道具ID
    public const int ITEM_DROGRAN_BLOOD_ID = 45010008;                          //龙族血晶ID
    public const int DROGRAN_BLOOD_HP_NUM = 10;                                 //增加龙族血晶血量点数10万
    public const int MAX_BLOOD_HP = 100000;                                     //龙族血晶血量上限
    public const int MAX_FOOD_BOOK_NUM = 500;                                   //喂养小Q鸡使用最大数量
    public const int ITEM_FRUIT_STONE_ID = 43000017;                            //结晶果实道具ID
    public const int ITEM_JIERNUODE_SOUL = 49000011;                            //杰诺德之魂道具ID
    public const int ITEM_EXP_MAX = 43000025;                            //终极经验上限道具ID
    /// <summary>
    /// 2,000,000,000 is close to int.MaxValue (2,147,483,647), so adding it to an int already above
    /// 147,483,647 overflows, and in C#'s default unchecked context the sum wraps to a negative
    /// number; ITEM_GOLD_MAX_GOLD_NUM below has the same limit.
    /// </summary>
    public const int ITEM_EXP_MAX_EXP_NUM = 2000000000;                            //终极经验上限增加经验
    public const int ITEM_GOLD_MAX = 41900115;                            //终极金币上限道具ID
    public const int ITEM_GOLD_MAX_GOLD_NUM = 2000000000;                            //终极金币上限增加金币
    public const int IMTE_MERCENARY_SKILL_UP = 49000114;                            //副官技能提升券
    public const int MERCENARY_SKILL_UP_COST = 100;                            //副官技能提升券兑换点数
    /// <summary>
    /// Same page size of 16 as DEPOT_NUM_PER_PAGE, but a separate constant, so changing one leaves
    /// the other as it is.
    /// </summary>
    public const int MAP_TRUSTEESHIP_NUM = 16;                              //每页委托16个
    public const int MAX_MERCENARY_FATE_COST_NUM = 10;                      //最大副官阵营友情度
    public const int EQUIP_AWARD_FIVE_STAR = 32000606;                      //五星的自选装备库ID

	/// <summary>
	/// 1f/4f is worked out at compile time to 0.25; scaling the 1024×768 standard size by it gives
	/// 256×192.
	/// </summary>
	public const float CAMERA_EFFECT_TEXTURE_SIZE = 1f/4f;					//相机屏幕效果Blur等

    //礼包
    public const int GIFT_SHOP_ID = 4001;                               //礼包id
    /// <summary>
    /// These shop IDs aren't listed in numeric order (4004 comes after 4005, and 4000 comes last),
    /// so find an entry by its name, not by its position.
    /// </summary>
    public const int HERO_GIFT_SHOP_ID = 4002;                          //英雄礼包id
    public const int GIFT_FIRST_SHOP_ID = 4003;                         //首冲礼包id
    public const int SPECIIAL_HERO_GIFT_SHOP_ID = 4005;                 //伊芮斯之心礼包id
    public const int MERCENARY_GIFT_SHOP_ID = 4004;                     //副官解封礼包id
    public const int OFFLINE_SHOP_ID = 4006;                            //离线奖励翻倍礼包
    public const int ADVERTISING_SHOP_ID = 4007;                        //广告礼包奖励
    public const int GIFT_XINXIN_SHOP_ID = 4008;                        //心心相印礼包
    public const int GIFT_JINJIE_SHOP_ID = 4009;                        //进阶礼包
    public const int GIFT_WANGZHE_SHOP_ID = 4010;                       //王者礼包
    public const int GIFT_CHAOFAN_SHOP_ID = 4011;                       //超返礼包
    public const int GIFT_LEVELUP_SHOP_ID = 4013;                       //等级礼包
    public const int GIFT_LUCKY_SHOP_ID = 4014;                         //幸运礼包
    public const int GIFT_SENIOR_LUCKY_SHOP_ID = 4015;                  //高级幸运礼包
    public const int GIFT_TOP_LUCKY_SHOP_ID = 4016;                     //最高级幸运礼包
    public const int GIFT_DIYA_SHOP_ID = 4018;                     //第压礼包
    public const int GIFT_TILIAN_SHOP_ID = 4000;                     //体验礼包
 
    public const int TIME_GIFT_DROPRATE_SHOP_ID = 6001;                     //24小时掉落加成礼包
    public const int TIME_GIFT_EXP_SHOP_ID = 6002;                        //24小时经验加成礼包
    public const int TIME_GIFT_QUALITY_SHOP_ID = 6003;                        //24小时装备品质加成礼包
    public const int TIME_GIFT_DROPRATE_SHOP_ID_LONGTIME = 6004;                    //长时掉落加成礼包
    public const int TIME_GIFT_EXP_SHOP_ID_LONGTIME = 6005;                        //长时经验加成礼包
    public const int TIME_GIFT_QUALITY_SHOP_ID_LONGTIME = 6006;                    //长时装备品质加成礼包
    /// <summary>
    /// 3600 seconds is one hour.
    /// </summary>
    public const int HUAWEI_GIFT_WAIT_TIME = 3600;                          //华为礼包CD秒
    public const int MAX_ADVERTISING_NUM_XIAOMI = 2;                          //小米广告免费奖励最大次数
    public const int ADVERTISING_INTEVAL_TIME = 60;                             //广告免费奖励间隔时间
    /// <summary>
    /// 8 hours is 28,800 seconds; MAX_OFFLINE_AWARD_TIME2 below, 16 hours, is 57,600.
    /// </summary>
    public const int MAX_OFFLINE_AWARD_TIME = 8;                             //最大离线奖励时间小时
    public const int MAX_OFFLINE_AWARD_TIME2 = 16;                             //最大离线奖励时间小时	2014.10.10
    /// <summary>
    /// As an extra 1× on top of the base award, a base of 100 becomes 100 × (1 + 1) = 200.
    /// </summary>
    public const float OFFLINE_EXTRA_AWARD = 1f;                                //离线翻倍礼包额外增加1倍奖励
    public const int TRANSFORM_RULE_EQUIP_ID = 31300101;                               //成为英雄达到30级的男战士装备ID

    public const int FORGET_SKILL_COST_DIAMOND = 200;                          //被动技能重置花费钻石
    public const int MAX_WENSHEN_LEVEL = 50;                                    //纹身最大等级
    public const int MAX_WENSHEN_SOUL_ARG = 1000;                              //暗金之魂最大叠加系数
    public const int XUEBAO_SEARCH_COST_FRIENDSHIP = 100;                      //雪暴活动创始者搜索花费副官情谊值

    #endregion


    //Avatar Animation
    public const string BONE_L_UpperArm = "Bip01 L UpperArm";
    /// <summary>
    /// These are GameObject names with spaces, not paths; Transform.Find on a model root matches
    /// only its direct children unless it is given a slash-separated path, so a nested bone such as
    /// "Bip01 Head" needs a recursive search or its full path.
    /// </summary>
    public const string BONE_L_Calf		= "Bip01 L Calf";
    public const string BONE_L_Thigh = "Bip01 L Thigh";
    public const string BONE_L_Forearm = "Bip01 L Forearm";
    public const string BONE_R_UpperArm = "Bip01 R UpperArm";
    public const string BONE_R_Calf		= "Bip01 R Calf";
    public const string BONE_R_Thigh = "Bip01 R Thigh";
    public const string BONE_R_Forearm = "Bip01 R Forearm";
    public const string BONE_Spine = "Bip01 Spine";
	public const string BONE_Head = "Bip01 Head";
	public const string BONE_Pelvis = "Bip01 Pelvis";
	/// <summary>
	/// Every bone name above begins with "Bip01 ", so the root name is also their shared prefix.
	/// </summary>
	public const string BONE_Bip01 = "Bip01";

    //挂点
	public const string BIND_BP_L_Weapon	= "BP_L_Weapon";
	/// <summary>
	/// Attach point names share the "BP_" prefix and an L or R side marker, matching the L and R
	/// pattern of the bone names.
	/// </summary>
	public const string BIND_BP_R_Weapon	= "BP_R_Weapon";
	public const string BIND_BP_L_Hand		= "BP_L_Hand";
	public const string BIND_BP_R_Hand		= "BP_R_Hand";																										

	//语言设置
	public const string LANGUAGEINDEX = "LanguageIndex";

	/// <summary>
	/// This class only creates the table empty, so entries must be added before lookup; the indexer
	/// throws KeyNotFoundException for a language that isn't there, while TryGetValue returns
	/// false. Dictionary doesn't support writes from several threads at once.
	/// </summary>
	public static Dictionary<eLanguageType,string> LanguageDic = new Dictionary<eLanguageType, string>();

	/// <summary>
	/// Kept apart from LanguageDic under the same key type, so a language can be in one table and
	/// not the other; check each table separately.
	/// </summary>
	public static Dictionary<eLanguageType ,string> LanguageCountryDic = new Dictionary<eLanguageType, string>();

    /// <summary>
    /// Accepts only ASCII letters, digits, underscore and whitespace from start to end; the * lets
    /// an empty string match, and \s also admits tabs and line breaks. "Hero 1" matches, while
    /// "Héro" fails on the é.
    /// </summary>
    public static string NameRegexString = @"^[a-zA-Z0-9_\s]*$";
}
