/*
 * Drives client start-up after the splash: it schedules dynamic material loading, loads shader
 * settings, opens the main menu, then reports completion to the init loader. StartDownload
 * switches to the login state and requests one static-data bundle per HolderManager.AssetDict
 * entry. Each loaded asset comes back to LoadStaticDataCompleted, which routes its content by name
 * to the matching static-data holder. The holders are static fields of HolderManager, so data
 * loaded here is shared by every manager that reads them, such as TanxianManager and TarotManager.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

public class ResourceManager : SingletonObject<ResourceManager>
{
	static LoadUICallback m_pLoadCallBack; 
    static Dictionary<string, int> mLoadList;
    public ResourceManager()
    {
    }

    /// <summary>
    /// Material loading is registered with UnityCallBackManager at 0.3 rather than run here.
    /// CClientInitLoading is told the splash is done only after the menu open has been requested.
    /// </summary>
    public void SplashedCompleted()
    {
        //加入动态材质计时器
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.3f, new RegisterEvent(LoadDyncMat), new object[0]);

        //加载Shader配置
        SingletonObject<ShaderConfigManager>.GetInst().LoadShader();

        //加载主菜单
        SingletonObject<MainMediator>.GetInst().Open(() =>
        {
            // Runs as the Open callback, so ShowMainMenu acts on a panel that has already opened.
            SingletonObject<MainMediator>.GetInst().ShowMainMenu(false);
        }); 
        SingletonObject<CClientInitLoading>.GetInst().SplashCompleted();
    }

    /// <summary>
    /// Has the parameter shape RegisterEvent requires. The arguments, an empty array here, are
    /// ignored.
    /// </summary>
    void LoadDyncMat(params object[] args)
    {
        DynamicShader.LoadAllMaterials();
    }

    //开始下载静态数据
    public void StartDownload()
    {
        // The loading work is handed to JumpTo as a callback for the None to Login transition
        // instead of being run directly. The trailing false and "0" are passed through as given.
        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.None, eGameState.Login, () =>
        {
            SingletonObject<CClientInitLoading>.GetInst().StartLoading();
            // Keys name the bundle file and values are passed to LoadHelp as the load name. For
            // example, a key ItemHolder gives resources/staticdata/ItemHolder.unity3d.
            foreach (KeyValuePair<string, string> pair in HolderManager.AssetDict)
            {
                string url = "resources/staticdata/" + pair.Key + ".unity3d";
                // Every request reports back through LoadStaticDataCompleted at high thread
                // priority. The two false flags go to LoadHelp unchanged.
                LoadHelp.LoadObject(pair.Value, url, ThreadPriority.High, LoadStaticDataCompleted,false,false);
            }
            // EndLoading is called once every request has been issued. Whether the loads have
            // finished by then depends on LoadHelp.
            SingletonObject<CClientInitLoading>.GetInst().EndLoading();
        }, false, "0");
    }
    //加载静态数据的回调
    //interim其实就是文件名
    void LoadStaticDataCompleted(string interim, UnityEngine.Object asset)
    {
        // asset must be a FileStreamHolder. The as cast yields null otherwise, and a matching case
        // would then throw when it reads content.
        FileStreamHolder stream = asset as FileStreamHolder;
        // Matching is exact and case-sensitive. A name with no case is ignored without notice, and
        // that holder stays uninitialized.
        switch (interim)
        {
            // Each case hands the bundle's content to exactly one holder's Init, so the content
            // must suit the holder it is routed to.
            case "GUITextHolder":
                HolderManager.m_GUITextHolder.Init(stream.content);
                break;
            case "AudioHolder":
                HolderManager.m_AudioHolder.Init(stream.content);
                break;
            case "ParticleHolder":
                HolderManager.m_ParticleHolder.Init(stream.content);
                break;
            case "PanelHolder":
                HolderManager.m_PanelHolder.Init(stream.content);
                break;
            case "SceneHolder":
                HolderManager.m_SceneHolder.Init(stream.content);
                break;

            // No case reads another holder, so bundles may complete in any order without breaking
            // initialization.
            case "SceneInfoHolder":
                HolderManager.m_SceneInfoHolder.Init(stream.content);
                break;
            case "PlayerHolder":
                HolderManager.m_PlayerHolder.Init(stream.content);
                break;
            case "MonsterModelHolder":
                HolderManager.m_MonsterModelHolder.Init(stream.content);
                break;
            case "MonsterHolder":
                HolderManager.m_MonsterHolder.Init(stream.content);
                break;
            case "ItemHolder":
                HolderManager.m_ItemHolder.Init(stream.content);
                break;

            case "PetHolder":
                HolderManager.m_PetHolder.Init(stream.content);
                break;
            case "PetModelHolder":
                HolderManager.m_PetModelHolder.Init(stream.content);
                break;
            case "SkillHolder":
                HolderManager.m_SkillHolder.Init(stream.content);
                break;
            case "ActionHolder":
                HolderManager.m_ActionHolder.Init(stream.content);
                break;
            case "BuffHolder":
                HolderManager.m_BuffHolder.Init(stream.content);
                break;

            case "AttrHolder":
                HolderManager.m_AttrHolder.Init(stream.content);
                break;
            case "BaseAIHolder":
                HolderManager.m_BaseAIHolder.Init(stream.content);
                break;
            case "ExtraAIHolder":
                HolderManager.m_ExtraAIHolder.Init(stream.content);
                break;
            case "CameraHolder":
                HolderManager.m_CameraHolder.Init(stream.content);
                break;
            case "DropObjectHolder":
                HolderManager.m_DropObjectHolder.Init(stream.content);
                break;

            case "ScriptHolder":
                HolderManager.m_ScriptHolder.Init(stream.content);
                break;
            case "EquipHolder":
                HolderManager.m_EquipHolder.Init(stream.content);
                break;
            case "EquipModelHolder":
                HolderManager.m_EquipModelHolder.Init(stream.content);
                break;
            case "PetSkillHolder":
                HolderManager.m_PetSkillHolder.Init(stream.content);
                break;
            case "TechHolder":
                HolderManager.m_TechHolder.Init(stream.content);
                break;

            case "SkillUpHolder":
                HolderManager.m_SkillUpHolder.Init(stream.content);
                break;
            case "SkillEffectHolder":
                HolderManager.m_SkillEffectHolder.Init(stream.content);
                break;
            case "AuraHolder":
                HolderManager.m_AuraHolder.Init(stream.content);
                break;
            case "UIEffectHolder":
                HolderManager.m_UIEffectHolder.Init(stream.content);
                break;
            case "UISceneHolder":
                HolderManager.m_UISceneHolder.Init(stream.content);
                break;

            case "TipsHolder":
                HolderManager.m_TipsHolder.Init(stream.content);
                break;
            case "ExtraSkillHolder":
                HolderManager.m_ExtraSkillHolder.Init(stream.content);
                break;
            case "HomeNPCHolder":
                HolderManager.m_HomeNPCHolder.Init(stream.content);
                break;
            // ChallengeHolder supplies the MapID that TanxianManager.EnterBattle uses to pick the
            // battle scene.
            case "ChallengeHolder":
                HolderManager.m_ChallengeHolder.Init(stream.content);
                break;
            case "AchieveHolder":
                HolderManager.m_AchieveHolder.Init(stream.content);
                break;

            // TarotHolder's dictionary is the card pool that TarotManager.CreateTarot draws from.
            case "TarotHolder":
                HolderManager.m_TarotHolder.Init(stream.content);
                break;
            case "ShopHolder":
                HolderManager.m_ShopHolder.Init(stream.content);
                break;
            case "MissionHolder":
                HolderManager.m_MissionHolder.Init(stream.content);
                break;
            case "ForverFightHolder":
                HolderManager.m_ForverFightHolder.Init(stream.content);
                break;
            case "DropItemHolder":
                HolderManager.m_DropItemHolder.Init(stream.content);
                break;


            case "LotteryHolder":
                HolderManager.m_LotteryHolder.Init(stream.content);
                break;
            case "EquipSpecialHolder":
                HolderManager.m_EquipSpecialHolder.Init(stream.content);
                break;
            case "XilianHolder":
                HolderManager.m_XilianHolder.Init(stream.content);
                break;
            case "JewelHolder":
                HolderManager.m_JewelHolder.Init(stream.content);
                break;
            case "MercenaryHolder":
                HolderManager.m_MercenaryHolder.Init(stream.content);
                break;


            case "GodRoadHolder":
                HolderManager.m_GodRoadHolder.Init(stream.content);
                break;
            case "ReliceHolder":
                HolderManager.m_ReliceHolder.Init(stream.content);
                break;
            case "ReliceTechHolder":
                HolderManager.m_ReliceTechHolder.Init(stream.content);
                break;
            case "SceneStoryHolder":
                HolderManager.m_SceneStoryHolder.Init(stream.content);
                break;
            case "TalkHolder":
                HolderManager.m_TalkHolder.Init(stream.content);
                break;

            case "OpenHolder":
                HolderManager.m_OpenHolder.Init(stream.content);
                break;
            case "RandomEventHolder":
                HolderManager.m_RandomEventHolder.Init(stream.content);
                break;
            case "SecretShopHolder":
                HolderManager.m_SecretShopHolder.Init(stream.content);
                break;
            // TanxianHolder supplies the stage content (Num, ChallengeID, Star, Name) that
            // TanxianManager looks up.
            case "TanxianHolder":
                HolderManager.m_TanxianHolder.Init(stream.content);
                break;
            case "MainStoryHolder":
                HolderManager.m_MainStoryHolder.Init(stream.content);
                break;

            case "SignInHolder":
                HolderManager.m_SignInHolder.Init(stream.content);
                break;


            case "SuitHolder":
                HolderManager.m_SuitHolder.Init(stream.content);
                break;
            case "CollectHolder":
                HolderManager.m_CollectHolder.Init(stream.content);
                break;
            case "CollectLockHolder":
                HolderManager.m_CollectLockHolder.Init(stream.content);
                break;
            case "MapBuffHolder":
                HolderManager.m_MapBuffHolder.Init(stream.content);
                break;

            case "FuwenHolder":
                HolderManager.m_FuwenHolder.Init(stream.content);
                break;

            case "TransformHolder":
                HolderManager.m_TransformHolder.Init(stream.content);
                break;
            case "SpecialWeaponHolder":
                HolderManager.m_SpecialWeaponHolder.Init(stream.content);
                break;
            case "WeaponAttrHolder":
                HolderManager.m_WeaponAttrHolder.Init(stream.content);
                break;
            case "SponsorShopHolder":
                HolderManager.m_SponsorShopHolder.Init(stream.content);
                break;
            case "GuideHolder":
                HolderManager.m_GuideHolder.Init(stream.content);
                break;

            case "OfflineHolder":
                HolderManager.m_OfflineHolder.Init(stream.content);
                break;

            case "SpaceShopHolder":
                HolderManager.m_SpaceShopHolder.Init(stream.content);
                break;

            case "SpaceTalkHolder":
                HolderManager.m_SpaceTalkHolder.Init(stream.content);
                break;

            case "ForverAwardHolder":
                HolderManager.m_ForverAwardHolder.Init(stream.content);
                break;

            case "SnowMainHolder":
                HolderManager.m_SnowMainHolder.Init(stream.content);
                break;

            case "GameHelpHolder":
                HolderManager.m_GameHelpHolder.Init(stream.content);
                break;
            case "WenshenHolder":
                HolderManager.m_WenshenHolder.Init(stream.content);
                break;
            case "WenshenExpHolder":
                HolderManager.m_WenshenExpHolder.Init(stream.content);
                break;
            // TimeGiftHolder supplies the Buff values that TimeGiftManager sums in GetTimeGiftArg.
            case "TimeGiftHolder":
                HolderManager.m_TimeGiftHolder.Init(stream.content);
                break;
            case "SponsorHolder":
                HolderManager.m_SponsorHolder.Init(stream.content);
                break;
            case "TitleHolder":
                HolderManager.m_TitleHolder.Init(stream.content);
                break;
            // A holder added to HolderManager also needs a case here and an AssetDict entry, or
            // its data is never loaded.
            case "SnowAwardHolder":
                HolderManager.m_SnowAwardHolder.Init(stream.content);
                break;
        }
    }
}
