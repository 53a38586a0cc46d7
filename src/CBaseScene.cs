/*
 * Loads a game scene by id and manages what goes with it: the scene object, the trigger layout
 * object named "__UDT__", ground colliders, moving platforms, fog, lightmaps and an optional UI
 * scene shown over it. Init releases the previously current scene, looks up the scene and map
 * records, and starts loading the scene object. LoadSceneCompleted then loads the trigger object,
 * sets layers and physics on colliders, hands the camera to CCamera and records the fog and
 * lightmap settings. ExitUIScene and ResetLightmap put those recorded values back after a UI
 * scene, which loads through the chain LoadUIScene, LoadLightmapCompleted, LoadUISceneCompleted.
 * Release frees the scene, the trigger object, factory caches and lightmap textures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 场景基类
/// </summary>
public class CBaseScene
{
    /// <summary>
    /// Raised by ActiveDynamic after each toggle: the first flag is true when a guangmu behaviour
    /// was switched, the second when a chuansong object was switched.
    /// </summary>
    public event ActiveDynamicAction EnterDynamicEvent;

    private GameObject[] m_weatherGameobjects = new GameObject[5];

    /// <summary>
    /// 场景天气特效对象 数组长度为5 默认空
    /// </summary>
    public GameObject[] WeatherGameobjects
    {
        get { return m_weatherGameobjects; }
    }

    /// <summary>
    /// Static, so it is shared by every scene instance; LoadSceneCompleted clears it and refills it
    /// with the platforms of the newly loaded scene.
    /// </summary>
    public static List<PlatformMove> PlatformMoveList = new List<PlatformMove>();

    /// <summary>
    /// Scene record from m_SceneHolder; its MapInfo selects m_pSceneLoaderInfo and its
    /// TriggerFatherName selects the trigger group under "Zones".
    /// </summary>
    protected SceneContent m_pSceneInfo = null;

    protected CObject m_pSceneObj = null;

    /// <summary>
    /// Map record that gives the asset path (also used for the "_udt.x" file), the music id and the
    /// camera id; null leaves these at their defaults.
    /// </summary>
    protected SceneInfoContent m_pSceneLoaderInfo = null;

    /// <summary>
    /// Passed to CCamera.EnterScene when the scene's "Main Camera" child is found.
    /// </summary>
    protected uint m_cameraID;

    /// <summary>
    /// The trigger group under "Zones" whose name matches TriggerFatherName, set by
    /// LoadUDTModeObject and cleared by Release.
    /// </summary>
    private Transform m_modelTrans;

    /// <summary>
    /// 场景trigger
    /// </summary>
    protected GameObject m_udtObj;

    /// <summary>
    /// 场景trigger领地上父节点
    /// </summary>
    protected Transform m_groupFather;

    /// <summary>
    /// 场景雾的配置
    /// </summary>
    private stSceneFog m_pFog;

    /// <summary>
    /// 场景雾是否开启
    /// </summary>
    private bool m_fogEnabled = true;

    /// <summary>
    /// 场景lightmap
    /// </summary>
    private LightmapData[] m_lightmapData = null;

    /// <summary>
    /// UI场景lightmap
    /// </summary>
    private LightmapData[] m_uiSceneLightmapData = null;

    /// <summary>
    /// UI场景
    /// </summary>
    private stUIScene m_pUIScene;

    /// <summary>
    /// UI场景摄像机
    /// </summary>
    private Camera uiSceneCam;

    /// <summary>
    /// UI场景状态
    /// </summary>
    private eUISceneState m_uiSceneState;

    /// <summary>
    /// Trigger广目
    /// </summary>
    protected List<BoxCollider> m_guangmuList = new List<BoxCollider>();

    /// <summary>
    /// 物理材质球 防止卡住不动
    /// </summary>
    private PhysicMaterial m_phyMat = new PhysicMaterial("PhysicMaterial");

    /// <summary>
    /// 当前正在管理的场景类
    /// </summary>
    private static CBaseScene m_currentScene;

    /// <summary>
    /// 场景内容
    /// </summary>
    public SceneContent SceneContent
    {
        get { return m_pSceneInfo; }
    }

    /// <summary>
    /// 场景加载信息
    /// </summary>
    public SceneInfoContent SceneLoaderInfo
    {
        get { return m_pSceneLoaderInfo; }
    }

    /// <summary>
    /// 摄像机id
    /// </summary>
    public uint CameraID
    {
        get { return m_cameraID; }
    }

    /// <summary>
    /// 模型trans
    /// </summary>
    public Transform ModelTrans
    {
        get { return m_modelTrans; }
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init(uint uiSceneID)
    {
        ///释放掉之前场景，防止在Debug模式下做即时点击时编辑器崩溃
        if (m_currentScene != null)
        {
            // Tears down the old scene before this one takes over the static slot, so only one
            // scene's assets and trigger object are held at a time.
            m_currentScene.Release();
        }
        m_currentScene = this;
        Reuse();

        // Zero friction with slight bounce; LoadSceneCompleted assigns this material to every
        // ground collider.
        m_phyMat.dynamicFriction = 0;
        m_phyMat.staticFriction = 0;
        m_phyMat.bounciness = 0.2f;

        m_pSceneInfo = HolderManager.m_SceneHolder.GetStaticInfo(uiSceneID);
        int mapID = m_pSceneInfo.MapInfo;
        m_pSceneLoaderInfo = HolderManager.m_SceneInfoHolder.GetStaticInfo(mapID);
        string name = string.Empty;
        uint assistMusicID = 0;
        // With no map record the path stays empty, music id 0 is used and m_cameraID keeps its
        // previous value.
        if (null != m_pSceneLoaderInfo)
        {
            name = m_pSceneLoaderInfo.Path;
            assistMusicID = (uint)m_pSceneLoaderInfo.MusicTypeID;
            m_cameraID = (uint)m_pSceneLoaderInfo.CameraID;
        }
        else
        {
            MyLog.LogError("CBaseSceneLoading::Init()  SceneInfoContent is null");
        }
        m_pSceneObj = new CObject("resources/scenes/scene/" + name + ".scene");
        m_pSceneObj.ObjectType = eObjectType.Scene;
        // The callback is assigned before LoadObject starts, so LoadSceneCompleted is in place
        // whenever loading finishes.
        m_pSceneObj.CallBack = LoadSceneCompleted;
        m_pSceneObj.LoadObject();
        SingletonObject<CMusicManager>.GetInst().CreateMusic(assistMusicID);
        SingletonObject<CCamera>.GetInst().PauseAllNpc = false;
        Common.CopyTimeScale = 1;

        Monster.AppearBoss = false;
    }

    /// <summary>
    /// 重新使用这类对象
    /// </summary>
    protected virtual void Reuse()
    {
        m_pSceneInfo = null;
        m_pSceneObj = null;
    }

    /// <summary>
    /// 获取场景内容
    /// </summary>
    /// <returns></returns>
    public SceneContent GetSceneLoader()
    {
        return m_pSceneInfo;
    }

    /// <summary>
    /// 加载udt完成回调
    /// </summary>
    private void LoadUDTCompleted(string interim, UnityEngine.Object asset)
    {
        // A null asset skips instantiation, but the loaded entry is still removed below.
        if (asset != null)
        {
            //加载两个的话会有问题，先destroy掉
            GameObject trigger = GameObject.Find("__UDT__");
            if (null != trigger)
            {
                // Destroying the old "__UDT__" object first keeps a single object with that name,
                // so later GameObject.Find calls resolve to the new instance.
                GameObject.Destroy(trigger);
                trigger = null;
            }

            m_udtObj = (GameObject)GameObject.Instantiate(asset);
            m_udtObj.name = "__UDT__";
        }
        // The instance is kept; only the loaded source asset is dropped from the loader's cache.
        LoadHelp.RemoveObject(interim, true);
    }

    /// <summary>
    /// 场景加载后回调方法
    /// </summary>
    /// <param name="o"></param>
    /// <param name="args"></param>
    protected virtual void LoadSceneCompleted(GameObject o, params object[] args)
    {
        // A failed scene load stops here, so trigger, collider, camera, fog and lightmap setup is
        // all skipped.
        if (null == o)
        {
            return;
        }
        //加载udt，加载过再加载，会判断有没有
        string tmp = "resources/scenes/udt/" + m_pSceneLoaderInfo.Path + "_udt.x";
        // The path doubles as the load key; LoadUDTCompleted receives it as interim and removes
        // that entry.
        LoadHelp.LoadObject(tmp, tmp, ThreadPriority.Normal, LoadUDTCompleted,false,true);
        //这部分是保证UDT加载不出问题，问题应该不大

        if (null == m_udtObj)
        {
            // Falls back to a "__UDT__" object already in the hierarchy; trigger setup below runs
            // only if one is found at this point.
            m_udtObj = GameObject.Find("__UDT__");
        }
        if (m_udtObj != null)
        {
            m_groupFather = m_udtObj.transform.Find("Boundaries");
            if (m_groupFather !=null)
            {
                Common.SetObjectAlllayer(m_groupFather.gameObject, 15);
            }
            LoadUDTModeObject(m_udtObj.transform);
        }
        Transform pengzhuang_zong = o.transform.Find("pengzhuang_zong");
        if (pengzhuang_zong != null)
        {
            for(int i = 0,max = pengzhuang_zong.childCount; i < max; i ++)
            {
                Transform tran = pengzhuang_zong.GetChild(i);
                // Children whose name contains "dimian" are ground: layer 10, the zero-friction
                // material, and box colliders deepened; every other child goes to layer 15.
                if (tran.name.Contains("dimian"))
                {
                    tran.gameObject.layer = 10;
                    Collider collider = tran.GetComponent<Collider>();
                    if(null != collider)
                    {
                        if (collider is BoxCollider)
                        {
                            // Only boxes with no local Y rotation are resized; rotated ones just
                            // log a warning and keep their size.
                            if(tran.localEulerAngles.y != 0)
                            {
                                MyLog.LogWarning(" transform name : " + tran.name + " localEulerAngel Y axle is not correct.");
                            }
                            else
                            {
                                const float halfHeight = 10;
                                // If the box spans its scale, the top face stays put while the box
                                // grows downward: scale.y 2 moves it down by 10 - 1 = 9 and sets
                                // height 20, so the top stays 1 above the old position and the
                                // bottom reaches 19 below it.
                                tran.localPosition -= tran.up * (halfHeight - tran.localScale.y / 2);
                                tran.localScale = new Vector3(tran.localScale.x, halfHeight * 2, tran.localScale.z);
                            }
                        }
                        collider.material = m_phyMat;
                    }
                }             
                else
                {
                    tran.gameObject.layer = 15;
                }
            }
        }

        PlatformMove[] pm = (PlatformMove[])o.GetComponentsInChildren<PlatformMove>();
        foreach (PlatformMove p in pm)
        {
            p.gameObject.layer = 10;
        }

        // Cleared before refilling so FindPlatform never returns a platform from a previous scene.
        PlatformMoveList.Clear();
        PlatformMoveList.AddRange(pm);

        Transform mainCam = o.transform.Find("Main Camera");
        if (null != mainCam)
        {
            SingletonObject<CCamera>.GetInst().EnterScene(mainCam.gameObject, m_cameraID);
        }

        //设置场景的mapLight
        m_pFog = new stSceneFog();
        // Captures the fog and lightmaps the scene loaded with; ExitUIScene and ResetLightmap
        // restore these after a UI scene changed them.
        m_fogEnabled = RenderSettings.fog;
        m_pFog.m_mode = RenderSettings.fogMode;
        m_pFog.m_color = RenderSettings.fogColor;
        m_pFog.m_density = RenderSettings.fogDensity;
        m_pFog.m_linearStart = RenderSettings.fogStartDistance;
        m_pFog.m_linearEnd = RenderSettings.fogEndDistance;
        m_lightmapData = LightmapSettings.lightmaps;

        DynamicShader.ReplaceUnSupportShader(o);

        ///重置天气表情
        SingletonObject<RainOrSnow>.GetInst().ResetState(this);
    }

    /// <summary>
    /// 寻找平台
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static PlatformMove FindPlatform(int index)
    {
        foreach (PlatformMove p in PlatformMoveList)
        {
            string sIndex = string.Empty;
            // The key is the last two characters of the platform's name, e.g. "platform03" gives
            // "03", which converts to 3 and matches index 3; the first match in list order is
            // returned.
            sIndex = p.name.Substring(p.name.Length - 2, 2);
            int key = MyConvert.ToInt32(sIndex);
            if (index.Equals(key))
            {
                return p;
            }
        }
        return null;
    }

    /// <summary>
    /// 是否激活动态部分
    /// </summary>
    /// <param name="name">动态部分名称</param>
    /// <param name="bActive">是否激活，false的话隐藏</param>
    public void ActiveDynamic(string name, bool bActive)
    {
        // find trigger
        if (null == m_udtObj)
        {
            return;
        }
        // Dynamic parts live at "Zones/<TriggerFatherName>/<name>" under the trigger object, the
        // same path FindTrigger uses.
        string triggerName = m_pSceneInfo.TriggerFatherName;
        Transform trans = m_udtObj.transform.Find("Zones/" + triggerName + "/" + name);
        if (null == trans)
        {
            MyLog.LogError("map:" + m_pSceneInfo.Key + " can't find dynamic:" + name);
            return;
        }
        var isActiveGuangmu = false;
        var isActiveChuansong = false;

        // The "guangmu" test comes first, so a name containing both words is handled as guangmu;
        // if the object lacks CGuangmuBehaviour nothing is toggled and the flag stays false.
        if (name.Contains("guangmu"))
        {
            CGuangmuBehaviour bh = trans.GetComponent<CGuangmuBehaviour>();
            if (bh != null)
            {
                bh.Active(bActive);
                isActiveGuangmu = true;
            }
        }
        else if (name.Contains("chuansong"))
        {
            trans.gameObject.SetActive(bActive);
            isActiveChuansong = true;
        }
        else
        {
            trans.gameObject.SetActive(bActive);
        }
        // The event fires on every successful lookup, with both flags false for plain objects.
        if (null != EnterDynamicEvent)
        {
            EnterDynamicEvent(isActiveGuangmu, isActiveChuansong);
        }
    }

    /// <summary>
    /// 获取子对象
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public Transform FindChild(string name)
    {
        // Needs Init to have created m_pSceneObj; the name may be a slash path below the scene
        // root.
        GameObject obj = m_pSceneObj.GetObj();
        Transform tran = obj.transform.Find(name);
        return tran;
    }

    /// <summary>
    /// 寻找触发器
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject FindTrigger(string name)
    {
        if (null == m_udtObj)
        {
            return null;
        }
        // "0" and the empty string both mean no trigger and return null without a lookup.
        if (name.CompareTo("0") == 0 || name.CompareTo(string.Empty) == 0)
        {
            return null;
        }
        string path = "Zones/" + m_pSceneInfo.TriggerFatherName + "/" + name;
        Transform groupTran = m_udtObj.transform.Find(path);
        if (null == groupTran)
        {
            return null;
        }
        return groupTran.gameObject;
    }

    /// <summary>
    /// 预加载UI场景
    /// </summary>
    /// <param name="uiSceneID"></param>
    public void PreloadUIScene(uint uiSceneID)
    {
        UISceneContent uisc = HolderManager.m_UISceneHolder.GetStaticInfo(uiSceneID);
        if (uisc == null)
        {
            return;
        }
        // No callback: both assets are only requested early so a later LoadUIScene can take them
        // from the loader.
        LoadHelp.LoadObject(string.Empty, uisc.LightmapPath, ThreadPriority.Normal, null, false, true);
        LoadHelp.LoadObject(string.Empty, uisc.ScenePath, ThreadPriority.Normal, null, false, true);
    }

    /// <summary>
    /// 加载UI场景
    /// </summary>
    /// <param name="uiSceneID">场景编号</param>
    /// <param name="position">位置</param>
    /// <param name="callback">回调函数</param>
    /// <param name="interim">加载参数</param>
    /// <param name="bMemoryPool">是否采用内存池</param>
    public void LoadUIScene(uint uiSceneID, Vector3 position, LoadDelegate callback, string interim = "", bool bMemoryPool = false)
    {
        UISceneContent uisc = HolderManager.m_UISceneHolder.GetStaticInfo(uiSceneID);
        if (uisc == null)
        {
            return;
        }
        m_pUIScene = new stUIScene();
        m_pUIScene.uiSceneID = uiSceneID;
        m_pUIScene.position = position;
        m_pUIScene.callback = callback;
        m_pUIScene.interim = interim;
        m_pUIScene.bMemoryPool = bMemoryPool;
        // Loading state and the NGUI input lock both last until LoadUISceneCompleted, or until
        // LoadLightmapCompleted finds no lightmap asset.
        m_uiSceneState = eUISceneState.Loading;
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(true);
        // Lightmap first; its callback then starts the scene object load, so the UI scene's
        // lightmaps are ready before the scene is shown.
        LoadHelp.LoadObject(string.Empty, uisc.LightmapPath, ThreadPriority.Normal, LoadLightmapCompleted, false, false);
    }

    /// <summary>
    /// 退出UI场景
    /// </summary>
    public void ExitUIScene()
    {
        // SetFog forces fog on, so the next line must follow it to restore whether fog was enabled
        // in the scene.
        SetFog(m_pFog);
        RenderSettings.fog = m_fogEnabled;
        ResetLightmap();
        if (m_pUIScene.pScene != null)
        {
            // The destroy mode matches the bMemoryPool choice given to LoadUIScene: Memory when
            // pooling, UnloadAll otherwise.
            if (m_pUIScene.bMemoryPool)
            {
                m_pUIScene.pScene.DestroyGameObject(eObjectDestroyType.Memory);
            }
            else
            {
                m_pUIScene.pScene.DestroyGameObject(eObjectDestroyType.UnloadAll);
            }
            m_pUIScene.pScene = null;
        }
        if (uiSceneCam != null)
        {
            uiSceneCam = null;
        }
        m_uiSceneState = eUISceneState.None;
    }

    /// <summary>
    /// Drops the UI scene's lightmap asset from the loader and puts back the lightmaps recorded in
    /// LoadSceneCompleted.
    /// </summary>
    public void ResetLightmap()
    {
        UISceneContent uisc = HolderManager.m_UISceneHolder.GetStaticInfo(m_pUIScene.uiSceneID);
        if (uisc != null)
        {
            LoadHelp.RemoveObject(uisc.LightmapPath, true);
        }
        LightmapSettings.lightmaps = m_lightmapData;
    }

    /// <summary>
    /// 加载UI场景完成回调
    /// </summary>
    private void LoadUISceneCompleted(GameObject o, params object[] args)
    {
        UISceneContent uisc = HolderManager.m_UISceneHolder.GetStaticInfo(m_pUIScene.uiSceneID);
        if (uisc == null)
        {
            return;
        }
        stSceneFog uif = new stSceneFog();
        uif.m_mode = (FogMode)uisc.FogMode;
        uif.m_color = uisc.FogColor;
        uif.m_density = uisc.FogDensity;
        uif.m_linearStart = uisc.FogStart;
        uif.m_linearEnd = uisc.FogEnd;
        SetFog(uif);
        // Every AudioListener in the UI scene is disabled, so listeners outside it keep handling
        // audio.
        AudioListener[] listener = o.GetComponentsInChildren<AudioListener>();
        for (int i = 0, max = listener.Length; i < max; i++)
        {
            listener[i].enabled = false;
        }
        // Uses the array LoadLightmapCompleted built before it started this scene's load.
        LightmapSettings.lightmaps = m_uiSceneLightmapData;
        DynamicShader.ReplaceUnSupportShader(o);
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
        // The caller's callback runs only when the loaded object and its gameCObject exist; the
        // interim string from LoadUIScene is passed back unchanged.
        if (m_pUIScene.callback != null && m_pUIScene.pScene != null && m_pUIScene.pScene.gameCObject != null)
        {
            m_pUIScene.callback(m_pUIScene.interim, m_pUIScene.pScene.gameCObject);
        }
        m_uiSceneState = eUISceneState.Completed;
        if (uiSceneCam == null)
        {
            // Cached on first completion; ExitUIScene clears it so the next UI scene finds its own
            // camera.
            uiSceneCam = o.transform.Find("Main Camera").gameObject.GetComponent<Camera>();
        }
    }

    /// <summary>
    /// 加载场景光照贴图回调
    /// </summary>
    private void LoadLightmapCompleted(string interim, UnityEngine.Object asset)
    {
        // Anything other than a LightMapAsset, including null, ends the chain here: input is
        // unlocked and the state returns to None.
        LightMapAsset lightmap = asset as LightMapAsset;
        if (lightmap == null)
        {
            SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
            m_uiSceneState = eUISceneState.None;
            return;
        }
        // One LightmapData per far lightmap, paired by index with a near lightmap, so lightmapNear
        // needs at least as many entries.
        int length = lightmap.lightmapFar.Length;
        LightmapData[] datas = new LightmapData[length];
        for (int i = 0; i < length; i++)
        {
            LightmapData newLightmapData = new LightmapData();
            newLightmapData.lightmapFar = lightmap.lightmapFar[i];
            newLightmapData.lightmapNear = lightmap.lightmapNear[i];
            datas[i] = newLightmapData;
        }
        m_uiSceneLightmapData = datas;
        UISceneContent uisc = HolderManager.m_UISceneHolder.GetStaticInfo(m_pUIScene.uiSceneID);
        if (uisc != null)
        {
            m_pUIScene.pScene = new CObject(uisc.ScenePath);
            m_pUIScene.pScene.Layer = 10;
            m_pUIScene.pScene.Name = "UiScene";
            m_pUIScene.pScene.CallBack = LoadUISceneCompleted;
            // Configured from the stored request: layer 10, name "UiScene", spawn position from
            // LoadUIScene, and LoadUISceneCompleted as the next step.
            m_pUIScene.pScene.IsMemoryFactory = true;
            m_pUIScene.pScene.ObjectType = eObjectType.UiScene;
            m_pUIScene.pScene.BornPosition = m_pUIScene.position;
            m_pUIScene.pScene.LoadObject();
        }
    }

    /// <summary>
    /// 设置雾
    /// </summary>
    private void SetFog(stSceneFog fog)
    {
        // Turns fog on whatever the record says; callers that need the previous on/off state set
        // RenderSettings.fog afterwards.
        RenderSettings.fog = true;
        RenderSettings.fogMode = fog.m_mode;
        RenderSettings.fogColor = fog.m_color;
        RenderSettings.fogDensity = fog.m_density;
        RenderSettings.fogStartDistance = fog.m_linearStart;
        RenderSettings.fogEndDistance = fog.m_linearEnd;
    }

    /// <summary>
    /// 用此方法，不要去重写dynamic，防止代码复杂
    /// </summary>
    public virtual void Update()
    {
        // Advances the weather effect once per call; HomeScene overrides this without calling it.
        SingletonObject<RainOrSnow>.GetInst().ForUpdate();
    }

    /// <summary>
    /// 获取场景主obj
    /// </summary>
    public GameObject GetSceneObj()
    {
        if (m_pSceneObj == null)
        {
            return null;
        }
        return m_pSceneObj.GetObj();
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public virtual void Release()
    {
        SingletonObject<CCamera>.GetInst().LeaveScene();
        //释放场景内存
        if (m_pSceneObj != null)
        {
            // Called from Init on the previous scene, so the next scene starts without this
            // scene's objects, cached models, icons or lightmap textures.
            m_pSceneObj.DestroyGameObject(eObjectDestroyType.UnloadAll);
        }
        //释放udt内存
        if (m_udtObj != null)
        {
            GameObject.Destroy(m_udtObj);
        }
        SingletonObject<CParticleManager>.GetInst().Release();
        //清空模型工厂内存
        SingletonObject<PartnerFactory>.GetInst().ClearAllMemory(true);
        SingletonObject<TextureFactory>.GetInst().ClearAllMemory(true);
        SingletonObject<WeaponFactory>.GetInst().ClearAllMemory(true);
        SingletonObject<PetFactory>.GetInst().ClearAllMemory(true);
        SingletonObject<UiSceneFactory>.GetInst().ClearAllMemory(true);
        SingletonObject<NpcFactory>.GetInst().ClearAllMemory(true);
        SingletonObject<GuideFactory>.GetInst().ClearAllMemory(true);
        //清空头像缓冲和技能缓冲
        LoadHelp.RemoveAllHeadAndItemIcon(string.Empty);
        LoadHelp.RemoveAllSkillIcon(string.Empty);
        LightmapData[] lightmaps = LightmapSettings.lightmaps;
        for (int i = 0; i < lightmaps.Length; i++)
        {
            // DestroyImmediate with allowDestroyingAssets true removes the lightmap textures
            // themselves, not just the references in LightmapSettings.
            UnityEngine.Object.DestroyImmediate(lightmaps[i].lightmapFar, true);
            UnityEngine.Object.DestroyImmediate(lightmaps[i].lightmapNear, true);
        }
        m_modelTrans = null;
    }

    /// <summary>
    /// 加载模型特效
    /// </summary>
    /// <param name="objTran"></param>
    private void LoadUDTModeObject(Transform objTran)
    {
        // Scenes whose trigger object has no "Zones" child get no model effects and leave
        // m_modelTrans unchanged.
        Transform zoneTran = objTran.Find("Zones");
        if (zoneTran == null)
        {
            return;
        }
        string triggerName = m_pSceneInfo.TriggerFatherName;
        m_modelTrans = null;
        Transform tran;
        int length = zoneTran.childCount;
        for (int i = 0; i < length; i++)
        {
            tran = zoneTran.GetChild(i);
            // Only the group named by TriggerFatherName stays active; every sibling group is
            // hidden. If several children share that name the last one wins.
            if (tran.name.Equals(triggerName))
            {
                m_modelTrans = tran;
            }
            else
            {
                tran.gameObject.SetActive(false);
            }
        }
        if (m_modelTrans == null)
        {
            return;
        }
        length = m_modelTrans.childCount;
        List<Transform> listGuangmu = new List<Transform>();
        List<Transform> listChuansong1 = new List<Transform>();
        List<Transform> listChuansong2 = new List<Transform>();
        m_guangmuList.Clear();
        for (int i = 0; i < length; i++)
        {
            tran = m_modelTrans.GetChild(i);
            // Checks run in this order, so a name containing "guangmu" is never treated as
            // chuansong.
            if (tran.name.Contains("guangmu"))
            {
                listGuangmu.Add(tran);
            }
            else if (tran.name.Contains("chuansong1"))
            {
                listChuansong1.Add(tran);
            }
            else if (tran.name.Contains("chuansong2"))
            {
                listChuansong2.Add(tran);
            }
        }
        for (int i = 0; i < listGuangmu.Count; i++)
        {
            // The trigger's name is the load key; the callback gets it back as interim and looks
            // the trigger up with FindTrigger.
            LoadHelp.LoadObject(listGuangmu[i].name, "resources/effect/other/other_guangmu.x", ThreadPriority.Normal, LoadUDTModeObjectCompleted, false, true);
        }
        //加载传送门资源
        for (int i = 0; i < listChuansong1.Count; i++)
        {
            LoadHelp.LoadObject(listChuansong1[i].name, "resources/cardbackground/prefab/building/chuansongmen.x", ThreadPriority.Normal, LoadChuansongCompleted, false, true);
        }
        for (int i = 0; i < listChuansong2.Count; i++)
        {
            LoadHelp.LoadObject(listChuansong2[i].name, "resources/cardbackground/prefab/building/chuansongmen2.x", ThreadPriority.Normal, LoadChuansongCompleted, false, true);
        }
    }

    /// <summary>
    /// 加载传送门完成回调
    /// </summary>
    /// <param name="interim"></param>
    /// <param name="assect"></param>
    private void LoadChuansongCompleted(string interim, UnityEngine.Object assect)
    {
        if (assect == null)
        {
            return;
        }
        // The portal needs a trigger with at least one child, because the model is attached to
        // that first child.
        GameObject trigger = FindTrigger(interim);
        if (trigger == null)
        {
            return;
        }
        if (trigger.transform.childCount <= 0)
        {
            return;
        }

        GameObject newobj = GameObject.Instantiate(assect) as GameObject;
        newobj.SetActive(true);
        DynamicShader.ReplaceUnSupportShader(newobj);

        Transform newTran = newobj.transform;
        if (trigger.transform.childCount > 0)
        {
            Transform tr = trigger.transform.GetChild(0);
            // Parenting and then resetting the local pose places the portal exactly at the child's
            // origin with the child's rotation and scale.
            newTran.parent = tr;
            newTran.localPosition = Vector3.zero;
            newTran.localRotation = Quaternion.identity;
            newTran.localScale = Vector3.one;
        }

    }

    /// <summary>
    /// 加载模型特效完成回调
    /// </summary>
    /// <param name="interim"></param>
    /// <param name="assect"></param>
    private void LoadUDTModeObjectCompleted(string interim, UnityEngine.Object assect)
    {
        if (assect == null)
        {
            return;
        }
        GameObject trigger = FindTrigger(interim);
        if (trigger == null)
        {
            return;
        }
        GameObject newobj = GameObject.Instantiate(assect) as GameObject;
        newobj.SetActive(true);
        DynamicShader.ReplaceUnSupportShader(newobj);

        Transform newTran = newobj.transform;
        // The effect takes over the trigger's parent, local pose and name, so FindTrigger and
        // ActiveDynamic reach the effect under the same path.
        newTran.parent = trigger.transform.parent;
        newTran.localPosition = trigger.transform.localPosition;
        newTran.localRotation = trigger.transform.localRotation;
        newTran.localScale = trigger.transform.localScale;
        newTran.name = trigger.name;

        GameObject.Destroy(trigger);

        // Adding the component to the active object runs its Awake at once, so MyBoxCollider is
        // already set when added to m_guangmuList.
        CGuangmuBehaviour bh = newobj.AddComponent<CGuangmuBehaviour>();
        m_guangmuList.Add(bh.MyBoxCollider);
        Common.SetObjectAlllayer(newobj, 15);
    }
    /// <summary>
    /// 获取UI场景摄像机
    /// </summary>
    /// <returns></returns>
    public Camera UISceneCamera()
    {
        return uiSceneCam;
    }

    /// <summary>
    ///UI场景状态
    /// </summary>
    /// <returns></returns>
    public eUISceneState UISceneState
    {
        get { return m_uiSceneState; }
    }
}
