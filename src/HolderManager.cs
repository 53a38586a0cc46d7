/*
 * Holds every static data table the game reads, one static holder per table, and AssetDict,
 * which names each table's file (resources/staticdata/<key>.unity3d) and the holder it fills
 * (the interim ResourceManager's load callback switches on). The trigger table is not in
 * AssetDict: TriggerManager loads one per battle scene.
 */
using System.Collections.Generic;

/// <summary>
/// Everything here is static and set by field initializers, so the runtime runs them all no later
/// than the first read of any member: reading AssetDict alone also constructs every holder below.
/// If any holder's constructor throws, the class fails with a TypeInitializationException and stays
/// unusable for the rest of the run, so every later table read throws as well.
/// </summary>
public static class HolderManager
{
    /// <summary>
    /// The collection initializer adds the keys one by one, so a repeated key throws while the
    /// class initializes and takes every holder down with it. Lookups use the default
    /// case-sensitive comparer and every key is lowercase: "guitext" is found, "GuiText" is not.
    /// The values are plain strings, not types, so renaming a holder class still compiles while its
    /// entry keeps the old name; the class and its entry must be changed together.
    /// </summary>
    public static Dictionary<string, string> AssetDict = new Dictionary<string, string>()
    {
        { "guitext", "GUITextHolder" },
        { "audio", "AudioHolder" },
        { "particle", "ParticleHolder" },
        { "panel", "PanelHolder" },
        { "scene", "SceneHolder" },
        { "sceneinfo", "SceneInfoHolder" },
        { "player", "PlayerHolder" },
        { "monstermodel", "MonsterModelHolder" },
        { "monster", "MonsterHolder" },
        { "item", "ItemHolder" },
        { "pet", "PetHolder" },
        { "petmodel", "PetModelHolder" },
        { "skill", "SkillHolder" },
        { "action", "ActionHolder" },
        { "buff", "BuffHolder" },
        { "attr", "AttrHolder" },
        { "baseai", "BaseAIHolder" },
        { "extraai", "ExtraAIHolder" },
        { "camera", "CameraHolder" },
        { "dropobject", "DropObjectHolder" },
        { "script", "ScriptHolder" },
        { "equip", "EquipHolder" },
        { "equipmodel", "EquipModelHolder" },
        { "petskill", "PetSkillHolder" },
        { "tech", "TechHolder" },
        { "skillup", "SkillUpHolder" },
        { "skilleffect", "SkillEffectHolder" },
        { "aura", "AuraHolder" },
        { "uieffect", "UIEffectHolder" },
        { "uiscene", "UISceneHolder" },
        { "tips", "TipsHolder" },
        { "extraskill", "ExtraSkillHolder" },
        { "homenpc", "HomeNPCHolder" },
        { "challenge", "ChallengeHolder" },
        { "achieve", "AchieveHolder" },
        { "tarot", "TarotHolder" },
        { "shop", "ShopHolder" },
        { "mission", "MissionHolder" },
        { "forverfight", "ForverFightHolder" },
        { "dropitem", "DropItemHolder" },
        { "lottery", "LotteryHolder" },
        { "equipspecial", "EquipSpecialHolder" },
        { "xilian", "XilianHolder" },
        { "jewel", "JewelHolder" },
        { "mercenary", "MercenaryHolder" },
        { "godroad", "GodRoadHolder" },
        { "relice", "ReliceHolder" },
        { "relicetech", "ReliceTechHolder" },
        { "scenestory", "SceneStoryHolder" },
        { "talk", "TalkHolder" },
        { "open", "OpenHolder" },
        { "randomevent", "RandomEventHolder" },
        { "secretshop", "SecretShopHolder" },
        { "tanxian", "TanxianHolder" },
        { "mainstory", "MainStoryHolder" },
        { "signin", "SignInHolder" },
        { "suit", "SuitHolder" },
        { "collect", "CollectHolder" },
        { "collectlock", "CollectLockHolder" },
        { "mapbuff", "MapBuffHolder" },
        { "fuwen", "FuwenHolder" },
        { "transform", "TransformHolder" },
        { "specialweapon", "SpecialWeaponHolder" },
        { "weaponattr", "WeaponAttrHolder" },
        { "sponsorshop", "SponsorShopHolder" },
        { "guide", "GuideHolder" },
        { "offline", "OfflineHolder" },
        { "spaceshop", "SpaceShopHolder" },
        { "spacetalk", "SpaceTalkHolder" },
        { "forveraward", "ForverAwardHolder" },
        { "snowmain", "SnowMainHolder" },
        { "gamehelp", "GameHelpHolder" },
        { "wenshen", "WenshenHolder" },
        { "wenshenexp", "WenshenExpHolder" },
        { "timegift", "TimeGiftHolder" },
        { "sponsor", "SponsorHolder" },
        { "title", "TitleHolder" },
        { "snowaward", "SnowAwardHolder" },
    };

    /// <summary>
    /// The fields follow AssetDict's order one for one, 78 pairs, with the trigger holder appended
    /// at the end. A new table needs both an entry above and a field here, because neither is
    /// derived from the other.
    /// </summary>
    public static GUITextHolder m_GUITextHolder = new GUITextHolder();
    /// <summary>
    /// AssetDict holds only class names, never references to these fields, so code that starts from
    /// an AssetDict value has to map that string to the matching field itself.
    /// </summary>
    public static AudioHolder m_AudioHolder = new AudioHolder();
    public static ParticleHolder m_ParticleHolder = new ParticleHolder();
    public static PanelHolder m_PanelHolder = new PanelHolder();
    public static SceneHolder m_SceneHolder = new SceneHolder();
    public static SceneInfoHolder m_SceneInfoHolder = new SceneInfoHolder();
    public static PlayerHolder m_PlayerHolder = new PlayerHolder();
    public static MonsterModelHolder m_MonsterModelHolder = new MonsterModelHolder();
    public static MonsterHolder m_MonsterHolder = new MonsterHolder();
    /// <summary>
    /// LotteryManager looks rows up here by item id with GetStaticInfo and checks the result for
    /// null; a prize whose id has no row keeps whatever Quality ItemData started with.
    /// </summary>
    public static ItemHolder m_ItemHolder = new ItemHolder();
    public static PetHolder m_PetHolder = new PetHolder();
    public static PetModelHolder m_PetModelHolder = new PetModelHolder();
    public static SkillHolder m_SkillHolder = new SkillHolder();
    public static ActionHolder m_ActionHolder = new ActionHolder();
    public static BuffHolder m_BuffHolder = new BuffHolder();
    public static AttrHolder m_AttrHolder = new AttrHolder();
    public static BaseAIHolder m_BaseAIHolder = new BaseAIHolder();
    public static ExtraAIHolder m_ExtraAIHolder = new ExtraAIHolder();
    public static CameraHolder m_CameraHolder = new CameraHolder();
    public static DropObjectHolder m_DropObjectHolder = new DropObjectHolder();
    public static ScriptHolder m_ScriptHolder = new ScriptHolder();
    public static EquipHolder m_EquipHolder = new EquipHolder();
    public static EquipModelHolder m_EquipModelHolder = new EquipModelHolder();
    public static PetSkillHolder m_PetSkillHolder = new PetSkillHolder();
    public static TechHolder m_TechHolder = new TechHolder();
    public static SkillUpHolder m_SkillUpHolder = new SkillUpHolder();
    public static SkillEffectHolder m_SkillEffectHolder = new SkillEffectHolder();
    public static AuraHolder m_AuraHolder = new AuraHolder();
    public static UIEffectHolder m_UIEffectHolder = new UIEffectHolder();
    public static UISceneHolder m_UISceneHolder = new UISceneHolder();
    public static TipsHolder m_TipsHolder = new TipsHolder();
    public static ExtraSkillHolder m_ExtraSkillHolder = new ExtraSkillHolder();
    public static HomeNPCHolder m_HomeNPCHolder = new HomeNPCHolder();
    public static ChallengeHolder m_ChallengeHolder = new ChallengeHolder();
    public static AchieveHolder m_AchieveHolder = new AchieveHolder();
    public static TarotHolder m_TarotHolder = new TarotHolder();
    public static ShopHolder m_ShopHolder = new ShopHolder();
    public static MissionHolder m_MissionHolder = new MissionHolder();
    public static ForverFightHolder m_ForverFightHolder = new ForverFightHolder();
    public static DropItemHolder m_DropItemHolder = new DropItemHolder();
    /// <summary>
    /// LotteryManager walks GetDict() and keeps only rows whose LotteryArgs has at least three
    /// values with a positive third one, the weight. Rows weighted 5, 0 and 15 leave two in the
    /// pool, drawn about one time in four and three times in four, and with fewer than twelve such
    /// rows the wheel gets only that many prizes.
    /// </summary>
    public static LotteryHolder m_LotteryHolder = new LotteryHolder();
    public static EquipSpecialHolder m_EquipSpecialHolder = new EquipSpecialHolder();
    public static XilianHolder m_XilianHolder = new XilianHolder();
    public static JewelHolder m_JewelHolder = new JewelHolder();
    public static MercenaryHolder m_MercenaryHolder = new MercenaryHolder();
    public static GodRoadHolder m_GodRoadHolder = new GodRoadHolder();
    public static ReliceHolder m_ReliceHolder = new ReliceHolder();
    public static ReliceTechHolder m_ReliceTechHolder = new ReliceTechHolder();
    public static SceneStoryHolder m_SceneStoryHolder = new SceneStoryHolder();
    public static TalkHolder m_TalkHolder = new TalkHolder();
    public static OpenHolder m_OpenHolder = new OpenHolder();
    public static RandomEventHolder m_RandomEventHolder = new RandomEventHolder();
    public static SecretShopHolder m_SecretShopHolder = new SecretShopHolder();
    public static TanxianHolder m_TanxianHolder = new TanxianHolder();
    public static MainStoryHolder m_MainStoryHolder = new MainStoryHolder();
    /// <summary>
    /// Like every field here it is not readonly, so assigning a new holder replaces that table for
    /// every reader at once, and anything still holding the old object keeps reading the old data.
    /// </summary>
    public static SignInHolder m_SignInHolder = new SignInHolder();
    public static SuitHolder m_SuitHolder = new SuitHolder();
    public static CollectHolder m_CollectHolder = new CollectHolder();
    public static CollectLockHolder m_CollectLockHolder = new CollectLockHolder();
    public static MapBuffHolder m_MapBuffHolder = new MapBuffHolder();
    public static FuwenHolder m_FuwenHolder = new FuwenHolder();
    public static TransformHolder m_TransformHolder = new TransformHolder();
    public static SpecialWeaponHolder m_SpecialWeaponHolder = new SpecialWeaponHolder();
    public static WeaponAttrHolder m_WeaponAttrHolder = new WeaponAttrHolder();
    public static SponsorShopHolder m_SponsorShopHolder = new SponsorShopHolder();
    public static GuideHolder m_GuideHolder = new GuideHolder();
    public static OfflineHolder m_OfflineHolder = new OfflineHolder();
    public static SpaceShopHolder m_SpaceShopHolder = new SpaceShopHolder();
    public static SpaceTalkHolder m_SpaceTalkHolder = new SpaceTalkHolder();
    public static ForverAwardHolder m_ForverAwardHolder = new ForverAwardHolder();
    public static SnowMainHolder m_SnowMainHolder = new SnowMainHolder();
    public static GameHelpHolder m_GameHelpHolder = new GameHelpHolder();
    public static WenshenHolder m_WenshenHolder = new WenshenHolder();
    public static WenshenExpHolder m_WenshenExpHolder = new WenshenExpHolder();
    public static TimeGiftHolder m_TimeGiftHolder = new TimeGiftHolder();
    public static SponsorHolder m_SponsorHolder = new SponsorHolder();
    public static TitleHolder m_TitleHolder = new TitleHolder();
    public static SnowAwardHolder m_SnowAwardHolder = new SnowAwardHolder();
    /// <summary>
    /// It is the only field with no AssetDict key, so any load that walks AssetDict never reaches
    /// it. Like the rest, it is constructed when the class first initializes, before any battle
    /// scene has run.
    /// </summary>
    public static TriggerHolder m_TriggerHolder = new TriggerHolder();
}
