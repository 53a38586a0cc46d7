/*
 * Builds the layered NGUI camera rigs used for all UI and keeps track of the mediators (panel
 * controllers) that draw onto them. Init creates six cameras keyed by eUICameraType values,
 * registers font paths and starts the first asset loads; when the splash and loading panels finish
 * loading, the splash opens and the resource download starts. AddPanel looks up the panel's
 * PanelContent by name, picks a camera rig and an anchor node, and gives the mediator that rig's
 * cameras. OpenWnd and CloseWnd keep the open list that Update, LateUpdate and IsTopDepth use.
 * CloseAllWnd records what it closed so that OpenCurrentWnd can reopen it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIManager : SingletonObject<UIManager>
{
    private int Z_OFFSET = 30;

    private const string LoadingPanelName = "panel_ui_loading";

    private const string SplashPanelName = "panel_ui_splash";

    private const string NoticeName = "panel_ui_systemnotice";

    //保存摄像机信息  
    private Dictionary<int, CUICameraAtr> m_uiCameraDict = new Dictionary<int, CUICameraAtr>();

    //保存菜单界面
    private Dictionary<String, BaseMediator> m_BaseMediatorDict = new Dictionary<string, BaseMediator>();

    //打开的界面列表
    private List<BaseMediator> m_openMediatorList = new List<BaseMediator>();

    //当前打开的界面，状态变化时用来重新打开界面
    private Dictionary<string, BaseMediator> currentOpenMediatorDict = new Dictionary<string, BaseMediator>();

    //控制场景打开
    private bool bCanShowScene = true;

    public bool CanShowScene
    {
        get
        {
            return bCanShowScene;
        }

        set
        {
            bCanShowScene = value;
        }
    }

    /// <summary>
    /// 当前语言使用的字体
    /// </summary>
    private Font m_font;

    /// <summary>
    /// Anchor camera of the most recently created 2D rig. 3D rigs and DynamicSetAnchorCamera reuse
    /// it, so the order in which Init creates the rigs decides which anchor camera each 3D rig
    /// gets.
    /// </summary>
    private AnchorCamera m_tmpAnchorCamera;

    /// <summary>
    /// Maps a language to a font resource path. Only two languages are registered, so GetFont
    /// returns null for any other language.
    /// </summary>
    private Dictionary<eLanguageType, string> FontDict = new Dictionary<eLanguageType, string>();

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Order matters: each 3D rig takes the anchor camera of the 2D rig created before it.
        // PerspectiveOne and PerspectiveTwo therefore get OrthographicTwo's anchor camera, and
        // PerspectiveFixed gets OrthographicFixedOne's. The second argument is the camera depth,
        // so the rigs draw in the order 15, 20, 30, 65, 80, 90, each above the one before. The
        // third argument is the layer.
        Create2DCamera((int)eUICameraType.OrthographicOne, 15, 8);

        Create2DCamera((int)eUICameraType.OrthographicTwo, 20, 24);

        Create3DCamera((int)eUICameraType.PerspectiveOne, 30, 19);

        Create3DCamera((int)eUICameraType.PerspectiveTwo, 65, 25);

        Create2DCamera((int)eUICameraType.OrthographicFixedOne, 80, 29);

        Create3DCamera((int)eUICameraType.PerspectiveFixed, 90, 30);

        // TraditionalChinese has no entry, so the TraditionalChinese check in GetFont is never
        // reached with a loaded font.
        FontDict.Add(eLanguageType.SimpleChinese, "DynamicFont/cross");

        FontDict.Add(eLanguageType.English, "DynamicFont/cross");

        LoadHelp.LoadObject(string.Empty, "resources/uiresources/atlas/atlas_ui_singlegame.x", ThreadPriority.Normal);

        LoadHelp.LoadObject(NoticeName, UITool.GetPanelRelativePath(NoticeName), ThreadPriority.Normal);

        //prefetch ration icon
        UITool.PreloadIconTexture("title_ration", eResType.Public);

        // The splash and loading panels have completion callbacks. Finishing the loading panel is
        // what starts ResourceManager's download.
        LoadHelp.LoadObject(SplashPanelName, UITool.GetPanelRelativePath(SplashPanelName), ThreadPriority.Normal, LoadSplashCompleted);

        LoadHelp.LoadObject(LoadingPanelName, UITool.GetPanelRelativePath(LoadingPanelName), ThreadPriority.Normal, LoadLoadingCompleted);

        // Resets the lock flag so that the first IsLockNGUIEvent(true) is not skipped as a no-op.
        m_bLockUI = false;
    }

    private void LoadSplashCompleted(string interim, UnityEngine.Object asset)
    {
        SingletonObject<SplashMediator>.GetInst().Open();
    }

    private void LoadLoadingCompleted(string interim, UnityEngine.Object asset)
    {
        SingletonObject<ResourceManager>.GetInst().StartDownload();
    }

    /// <summary>
    /// Creates the 2D camera.
    /// </summary>
    private void Create2DCamera(int index, int depth, int layer)
    {
        // Each rig sits at x = index * 1000 on its own layer, so separate rigs never overlap in
        // world space or in culling.
        GameObject root = new GameObject("UIRoot(2D)(" + index.ToString() + ")");
        GameObject.DontDestroyOnLoad(root);
        root.layer = layer;
        // With a root scale of 0.003, an orthographic size of 1 and clip planes of -2 to 2, the
        // camera sees only a thin slab around this root.
        root.transform.localScale = new Vector3(0.003f, 0.003f, 0.003f);
        root.transform.localPosition = new Vector3(index * 1000, 0.0f, 0.0f);

        UIRoot uiroot = root.AddComponent<UIRoot>();
        uiroot.scalingStyle = UIRoot.Scaling.PixelPerfect;
        uiroot.manualHeight = 768;
        uiroot.minimumHeight = 320;
        uiroot.maximumHeight = uiroot.activeHeight;

        //===============
        GameObject cameraObject = new GameObject("UICamera");
        cameraObject.transform.parent = root.transform;
        cameraObject.transform.localPosition = new Vector3(0, 0, 0);
        cameraObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        cameraObject.layer = layer;

        Camera camera = cameraObject.AddComponent<Camera>();
        camera.clearFlags = CameraClearFlags.Depth;
        camera.orthographic = true;
        camera.orthographicSize = 1f;
        camera.nearClipPlane = -2f;
        camera.farClipPlane = 2f;
        // The culling and event masks use the same single layer bit; for example, layer 8 gives 1
        // << 8 = 256. NGUI therefore renders and raycasts only this rig's widgets.
        camera.cullingMask = 1 << layer;
        camera.depth = depth;

        UICamera uiCamera = cameraObject.AddComponent<UICamera>();
        uiCamera.eventReceiverMask = 1 << layer;
        uiCamera.allowMultiTouch = true;

        AnchorCamera anchorCamera = cameraObject.AddComponent<AnchorCamera>();
        anchorCamera.Model = AnchorCamera.AnchorModel.FixedSize;
        anchorCamera.suitableUI_width = 1024f;
        anchorCamera.suitableUI_height = 768f;
        anchorCamera.isNGUIHierarchy = true;
        //======================================
        CUICameraAtr cameraAtr = new CUICameraAtr();
        cameraAtr.m_depthIndex = index;
        cameraAtr.m_uiCamera = uiCamera;
        cameraAtr.m_camera = camera;
        cameraAtr.m_anchorCamera = anchorCamera;
        cameraAtr.root = root;
        cameraAtr.layer = layer;

        // When an index is already registered, the first entry is kept. The new GameObjects are
        // still created, and m_tmpAnchorCamera still changes to the new anchor camera.
        if (!m_uiCameraDict.ContainsKey(index))
        {
            m_uiCameraDict.Add(index, cameraAtr);
        }

        m_tmpAnchorCamera = anchorCamera;
    }

    /// <summary>
    /// Creates the 3D camera.
    /// </summary>
    private void Create3DCamera(int index, int depth, int layer)
    {
        // Unlike the 2D rig, the root keeps unit scale and the camera is perspective with a 25
        // degree field of view, so panels are placed far out along z.
        GameObject root = new GameObject("UIRoot(3D)" + "(" + index.ToString() + ")");
        GameObject.DontDestroyOnLoad(root);
        root.layer = layer;
        root.transform.localPosition = new Vector3(index * 1000, 0, 0);
        root.transform.localScale = Vector3.one;
        root.layer = layer;

        UIRoot uiroot = root.AddComponent<UIRoot>();
        uiroot.scalingStyle = UIRoot.Scaling.PixelPerfect;
        uiroot.manualHeight = 768;
        uiroot.minimumHeight = 320;
        uiroot.maximumHeight = uiroot.activeHeight;

        //===============
        GameObject cameraObject = new GameObject("UICamera");
        cameraObject.transform.parent = root.transform;
        cameraObject.transform.localPosition = Vector3.zero;
        cameraObject.layer = layer;

        Camera camera = cameraObject.AddComponent<Camera>();
        camera.cullingMask = 1 << layer;
        camera.clearFlags = CameraClearFlags.Depth;
        camera.orthographic = false;
        camera.depth = depth;
        camera.nearClipPlane = 0.1f;
        camera.farClipPlane = 1000f;
        camera.fieldOfView = 25f;

        UICamera uiCamera = cameraObject.AddComponent<UICamera>();
        uiCamera.eventReceiverMask = 1 << layer;
        uiCamera.allowMultiTouch = true;

        // Pre-creates the Full anchor node at z = 1730, without a MyUIAnchor component. AddPanel's
        // Find of "UICamera/Full" resolves to this node, so perspective panels hang at that
        // distance.
        GameObject childAnchor = new GameObject(MyUIAnchor.Anchor.Full.ToString());
        childAnchor.transform.parent = cameraObject.transform;
        childAnchor.layer = layer;
        childAnchor.transform.localPosition = new Vector3(0f, 0f, 1730f);

        //============
        CUICameraAtr cameraAtr = new CUICameraAtr();
        cameraAtr.m_depthIndex = index;
        cameraAtr.m_uiCamera = uiCamera;
        cameraAtr.m_camera = camera;
        // Borrows the last 2D rig's anchor camera, because this rig creates no AnchorCamera of its
        // own.
        cameraAtr.m_anchorCamera = m_tmpAnchorCamera;
        cameraAtr.root = root;
        cameraAtr.layer = layer;

        // There is no ContainsKey guard here, so a repeated index makes Dictionary.Add throw.
        m_uiCameraDict.Add(index, cameraAtr);
    }

    /// <summary>
    /// Returns null for a type whose rig has not been created, for example before Init runs.
    /// </summary>
    public Camera GetCamera(eUICameraType cameraType)
    {
        int index = (int)cameraType;
        if (m_uiCameraDict.ContainsKey(index))
        {
            return m_uiCameraDict[index].m_camera;
        }

        return null;
    }

    /// <summary>
    /// Creates an anchor node under the camera.
    /// </summary>
    /// <returns>The anchor transform.</returns>
    /// <param name="sideType">Side type.</param>
    /// <param name="cameraObject">Camera object.</param>
    /// <param name="layer">Layer.</param>
    private Transform CreateAnchor(MyUIAnchor.Anchor sideType, GameObject cameraObject, int layer)
    {
        // The node is named after the anchor value so that AddPanel's Find("UICamera/<anchor>")
        // reuses it on later calls instead of creating another one.
        GameObject childAnchor = new GameObject(sideType.ToString());
        childAnchor.transform.parent = cameraObject.transform;
        childAnchor.transform.localPosition = new Vector3(0f, 0f, 0f);
        childAnchor.layer = layer;
        MyUIAnchor script = childAnchor.AddComponent<MyUIAnchor>();
        childAnchor.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        script.anchor = sideType;
        return childAnchor.transform;
    }

    public Font GetFont()
    {
        // The font is loaded once and cached until ResetFont replaces it.
        if (null == m_font)
        {

            string path = string.Empty;
            // For a language with no entry, TryGetValue sets path to null, the load is skipped and
            // null is returned.
            FontDict.TryGetValue(SingletonObject<CGameConfig>.GetInst().LanguageType,out path);
            if (!string.IsNullOrEmpty(path))
            {
                m_font = Resources.Load(path, typeof(Font)) as Font;

                if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese
	            || SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.TraditionalChinese)
                {
                    Texture tex = m_font.material.mainTexture;
                    // For Chinese, when the dynamic font texture is still narrower than 1024,
                    // glyphs for the text in the "config" TextAsset are requested up front so they
                    // are already in the texture.
                    if (tex.width < 1024)
                    {
                        TextAsset txt = Resources.Load("config") as TextAsset;
                        string loadStr = txt.ToString();
                        m_font.RequestCharactersInTexture(loadStr);
                    }
                }
            }
        }
        return m_font;
    }

    /// <summary>
    /// 重新设置字体
    /// </summary>
    public void ResetFont(eLanguageType currlanguage, eLanguageType nextlanguage)
    {
        // Does nothing until GetFont has loaded a font. It also does nothing when both languages
        // map to the same path; SimpleChinese and English both map to "DynamicFont/cross", so
        // switching between them keeps the current font.
        if (null != m_font)
        {
            if (nextlanguage != currlanguage)
            {
                string curfontpath = string.Empty;
                string nextfontpath = string.Empty;

                FontDict.TryGetValue(currlanguage,out curfontpath);
                FontDict.TryGetValue(nextlanguage,out nextfontpath);

                if (nextfontpath != curfontpath && !string.IsNullOrEmpty(nextfontpath))
                {
                    // The old font is unloaded before the new path is loaded. Unlike GetFont, no
                    // glyph prefill follows.
                    Resources.UnloadAsset(m_font);
                    m_font = Resources.Load(nextfontpath, typeof(Font)) as Font;
                }
            }
        }
    }

    public CUICameraAtr GetCameraAtr(int index)
    {
        if (m_uiCameraDict.ContainsKey(index))
        {
            return m_uiCameraDict[index];
        }

        return null;
    }

    /// <summary>
    /// Gets the UI width scale.
    /// </summary>
    /// <returns>The UI width scale.</returns>
    public float GetUIWidthScale()
    {
        // Ratio to the 1024-wide reference layout; for example, a screen 1920 pixels wide gives
        // 1.875.
        return Screen.width / 1024f;
    }

    /// <summary>
    /// Gets the UI height scale.
    /// </summary>
    /// <returns>The UI height scale.</returns>
    public float GetUIHeightScale()
    {
        return Screen.height / 768f;
    }

    public float GetUIScale()
    {
        // Uses height only, matching the 768 reference height; for example, 1080 / 768 = 1.40625.
        return Screen.height / 768f; ;
    }

    //================================
    public void CloseAllWnd(bool bCloseAll = false)
    {
        // The snapshot is cleared first, so only windows closed by this call can be reopened.
        currentOpenMediatorDict.Clear();
        foreach (KeyValuePair<string, BaseMediator> item in m_BaseMediatorDict)
        {
            if (item.Value.IsOpen)
            {
                // Unless bCloseAll is true, these four panels stay open and are not recorded for
                // reopening.
                if (!bCloseAll)
                {
                    if (item.Value.PanelName == "panel_ui_loading_circle")
                    {
                        continue;
                    }
                    if (item.Value.PanelName == "panel_ui_levelup")
                    {
                        continue;
                    }
                    if (item.Value.PanelName.Equals("panel_ui_publicaward"))
                    {
                        continue;
                    }
                    if (item.Value.PanelName.Equals("panel_ui_systip"))
                    {
                        continue;
                    }
                }

                if (!currentOpenMediatorDict.ContainsKey(item.Key))
                {
                    currentOpenMediatorDict.Add(item.Key, item.Value);
                }

                // Each recorded window is closed with ImmediateClose set. Windows that are already
                // closed only have their state forced to Close.
                item.Value.ImmediateClose = true;
                item.Value.Close();
            }
            else
            {
                item.Value.State = BaseMediator.eBaseMediatorState.Close;
            }
        }
    }

    public void OpenCurrentWnd()
    {
        // Reopens every recorded window that is not already open. The record is not cleared, so a
        // later call reopens the same set again.
        foreach (KeyValuePair<string, BaseMediator> item in currentOpenMediatorDict)
        {
            if (!item.Value.IsOpen)
            {
                item.Value.Open();
            }
        }
    }

    //负责更新界面状态，相对于open之类的只负责更新状态，界面还未打开
    public void OpenWnd(BaseMediator bm)
    {
        // Duplicates are ignored. Fixed windows join the open list but skip exclusion grouping.
        if (!m_openMediatorList.Contains(bm))
        {
            m_openMediatorList.Add(bm);
        }
        if (bm.Fixed)
        {
            return;
        }
        SingletonObject<WindowLayoutManager>.GetInst().ExclusionGroup(bm);
    }

    public void CloseWnd(BaseMediator bm)
    {
        if (m_openMediatorList.Contains(bm))
        {
            m_openMediatorList.Remove(bm);
        }
    }

    /// <summary>
    /// Acts only when bm is marked conflicting. It then closes every other open conflicting
    /// mediator with a normal Close.
    /// </summary>
    public void CloseConflictWindow(BaseMediator bm)
    {
        if (!bm.IsConflict)
        {
            return;
        }
        foreach (KeyValuePair<string, BaseMediator> item in m_BaseMediatorDict)
        {
            if (item.Value == bm)
            {
                continue;
            }
            if (!item.Value.IsConflict)
            {
                continue;
            }
            if (!item.Value.IsOpen)
            {
                continue;
            }
            item.Value.Close();
        }
    }

    /// <summary>
    /// Ties count as top, and bm does not need to be in the open list. For example, with open
    /// depths 3 and 5, a depth of 5 is top and a depth of 4 is not.
    /// </summary>
    public bool IsTopDepth(BaseMediator bm)
    {
        int depth = bm.Depth;
        foreach (BaseMediator bme in m_openMediatorList)
        {
            if (bme.Depth > depth)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Adds the mediator.
    /// </summary>
    /// <param name="baseMediator">Base mediator.</param>
    public void AddMediator(BaseMediator baseMediator)
    {
        string panelName = baseMediator.PanelName;
        // Dictionary.Add throws if a mediator with the same panel name is already registered,
        // unlike the guarded add in AddPanel.
        m_BaseMediatorDict.Add(panelName, baseMediator);
    }

    public CPanel AddPanel(BaseMediator baseMediator, GameObject obj)
    {
        string name = obj.name;
        CPanel cPanel = new CPanel(true);
        cPanel.ElementName = name;
        cPanel.ElementObj = obj;
        int panelType = 0; //eUICameraType
        MyUIAnchor.Anchor anchorType = MyUIAnchor.Anchor.Full;
        // Loading and splash panels skip the PanelContent lookup and use camera key 1. The layer 8
        // set here is overwritten at the SetLayer call further down when key 1 exists.
        if (name.Equals(LoadingPanelName) || name.Equals(SplashPanelName))
        {//loading 面板单独处理
            panelType = 1;
            anchorType = MyUIAnchor.Anchor.Full;
            cPanel.SetLayer(8);
        }
        else
        {
            PanelContent PC = GetPanelInfo(name);
            // Returns null without registering the mediator when the panel has no PanelContent
            // entry.
            if (null == PC)
            {
                MyLog.LogError("the PanelContent name : " + name + " is null");
                return null;
            }
            if (PC.UIType == (int)Holder_Panel.ePanelType.Perspective_Fixed)
            {
                panelType = (int)Holder_Panel.ePanelType.Perspective_Fixed;
                // Perspective panels always use the Full anchor, and their MyUIAnchor children are
                // pointed at the borrowed 2D anchor camera.
                DynamicSetAnchorCamera(obj);
                anchorType = MyUIAnchor.Anchor.Full;
            }
            else if (PC.UIType == (int)Holder_Panel.ePanelType.Perspective)
            {
                panelType = (int)Holder_Panel.ePanelType.Perspective;
                DynamicSetAnchorCamera(obj);
                anchorType = MyUIAnchor.Anchor.Full;
            }
            else
            {
                panelType = PC.UIType;
                // Other panels use their UIType directly as the camera key and AnchorDot as the
                // anchor value.
                anchorType = (MyUIAnchor.Anchor)PC.AnchorDot;
            }
        }
        // When no rig exists for panelType, the panel gets no parent and the mediator's camera
        // fields are left unchanged. The panel is still initialised and registered.
        if (m_uiCameraDict.ContainsKey(panelType))
        {
            CUICameraAtr cUICameraAtr = m_uiCameraDict[panelType];
            cPanel.SetLayer(cUICameraAtr.layer);


            string anchorPoint = "UICamera" + "/" + anchorType.ToString();
            Transform anchorNode = cUICameraAtr.root.transform.Find(anchorPoint);

            //创建相应的锚点挂接节点
            if (anchorNode == null)
            {
                anchorNode = CreateAnchor((MyUIAnchor.Anchor)anchorType, cUICameraAtr.m_camera.gameObject, cUICameraAtr.layer);
            }

            cPanel.ParentObj = anchorNode.gameObject;
            baseMediator.MyUICamera = cUICameraAtr.m_uiCamera;
            baseMediator.MyCamera = cUICameraAtr.m_camera;
            baseMediator.DepthIndex = panelType;
            baseMediator.MyAnchorCamera = cUICameraAtr.m_anchorCamera;
        }

        // Init runs after ParentObj and the layer are set, so the panel is created under the
        // chosen anchor node.
        cPanel.Init();
        if (!m_BaseMediatorDict.ContainsKey(cPanel.ElementName))
        {
            m_BaseMediatorDict.Add(cPanel.ElementName, baseMediator);
        }
        return cPanel;
    }

    private Vector2 m_trueScreenSize = UnityEngine.Vector2.zero;
    public Vector2 GetScreenSize()
    {
        // Cached once the value is non-zero. If the anchor camera is missing, the result stays
        // zero and is recomputed on the next call. Must run after Init, or GetCamera returns null.
        if (UnityEngine.Vector2.zero != m_trueScreenSize)
            return m_trueScreenSize;

        var orthCamera = GetCamera(eUICameraType.OrthographicOne);

        var tempAnchorCamera = orthCamera.GetComponent<AnchorCamera>();
        if (null != tempAnchorCamera)
        {
            var tempFixSize = tempAnchorCamera.GetFullScreenScale();
            tempFixSize = tempAnchorCamera.WorldScaleToLoaclScale(orthCamera.transform,tempFixSize);
            m_trueScreenSize = new UnityEngine.Vector2(tempFixSize.x, tempFixSize.y);
        }
        return m_trueScreenSize;
    }
    public void DynamicSetAnchorCamera(GameObject panelObj)
    {
        if (null != panelObj)
        {
            if (null != m_tmpAnchorCamera)
            {
                // The search includes inactive children, so anchors on hidden sub-objects are
                // rewired too.
                MyUIAnchor[] temps = panelObj.GetComponentsInChildren<MyUIAnchor>(true);
                for (int i = 0, length = temps.Length; i < length; ++i)
                {
                    temps[i].MyAnchorCamera = m_tmpAnchorCamera;
                }
            }
            else
            {
                MyLog.LogError("the Anchor Camera is  null  can't anchor ");
            }
        }
    }

    public bool MouseInNGUI()
    {
        RaycastHit hit;
        hit = new RaycastHit();
        // True when NGUI's raycast at the mouse position hits a UI collider. The hit details are
        // discarded.
        bool bhit = UICamera.Raycast(Input.mousePosition, out hit);
        return bhit;
    }

    public void Update()
    {
        // Only mediators in the open list are ticked. The loop reads Count again on every pass.
        for (int i = 0; i < m_openMediatorList.Count; i++)
        {
            m_openMediatorList[i].Update();
        }
    }

    public void LateUpdate()
    {
        for (int i = 0; i < m_openMediatorList.Count; i++)
        {
            m_openMediatorList[i].LateUpdate();
        }
    }
    private static Dictionary<string, int> em = new Dictionary<string, int>();

    /// <summary>
    /// Static cache of PanelContent by panel name. GetPanelInfo fills it lazily and it is shared by
    /// all instances.
    /// </summary>
    private static Dictionary<string, PanelContent> panelDict = new Dictionary<string, PanelContent>();
    public void SetLabelColorTo(CLabel cLabel)
    {
        TweenColor tweenColor = cLabel.ElementObj.GetComponent<TweenColor>();
        if (tweenColor == null)
        {
            tweenColor = cLabel.ElementObj.AddComponent<TweenColor>();
        }
        tweenColor.enabled = true;
        tweenColor.from = Color.white;
        tweenColor.to = Color.red;
        tweenColor.duration = 1;
        // Over the 1-second duration, the curve takes the tween factor through 0, 1, 0, 1, 0 at 0,
        // 0.25, 0.5, 0.8 and 1.0 seconds. The label therefore flashes from white to red twice and
        // ends white.
        tweenColor.animationCurve = colorCurve;
        // Restarts the tween from its start, so a repeated call replays the flash even if one is
        // running.
        tweenColor.ResetToBeginning();
    }

    private UnityEngine.AnimationCurve colorCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.25f, 1.0f), new Keyframe(0.5f, 0.0f), new Keyframe(0.8f, 1.0f), new Keyframe(1.0f, 0.0f));

    //=============================================================
    private bool m_bLockUI = false;

    public bool IsLocked
    {
        get
        {
            return m_bLockUI;
        }
    }

    /// <summary>
    /// Locks or unlocks the NGUI event handling.
    /// </summary>
    /// <param name="flag">If set to <c>true</c> flag.</param>
    public void IsLockNGUIEvent(bool flag)
    {
        // Repeated calls with the same flag do nothing.
        if (m_bLockUI == flag)
        {
            return;
        }
        foreach (KeyValuePair<int, CUICameraAtr> item in m_uiCameraDict)
        {
            // The PerspectiveFixed rig is never locked.
            if (item.Key == (int)eUICameraType.PerspectiveFixed)
            {
                continue;
            }
            int tmpLayer = 0;
            if (!flag)
            {
                // Locking sets the event mask to 0, so the camera receives no events. Unlocking
                // restores that rig's own layer bit; for example, layer 24 gives 16777216.
                tmpLayer = 1 << item.Value.layer;
            }
            item.Value.m_uiCamera.eventReceiverMask = tmpLayer;
        }
        m_bLockUI = flag;
    }

    public static PanelContent GetPanelInfo(string name)
    {
        // The cache is filled on the first call. If the holder returns null or no entries, the
        // fill is retried on the next call.
        if (panelDict.Count == 0)
        {
            string k = string.Empty;
            Dictionary<int, PanelContent> panels = HolderManager.m_PanelHolder.GetDict();

            if (panels != null)
            {
                foreach (KeyValuePair<int, PanelContent> kvp in panels)
                {
                    k = kvp.Value.PanelName;
                    // When two entries share a panel name, the first one is kept and an error is
                    // logged.
                    if (panelDict.ContainsKey(k))
                    {
                        Debug.LogError("panel has the same key:" + k);
                    }
                    else
                    {
                        panelDict.Add(k, kvp.Value);
                    }
                }
            }
        }

        PanelContent res = null;
        // An unknown name leaves res null.
        panelDict.TryGetValue(name, out res);
        return res;
    }

    public BaseMediator GetMediator(string winName)
    {
        // Maps a panel name to its mediator singleton and returns null for any name not listed.
        switch (winName)
        {
            case "panel_ui_shop":
                return SingletonObject<ShopMediator>.GetInst();
            case "panel_ui_skill":
                return SkillShopMediator.GetInst();
            case "panel_ui_challenge":
                return ChallengeMediator.GetInst();
            case "panel_ui_protectup":
                return SingletonObject<ProtectUpMediator>.GetInst();
            case "panel_ui_depot":
                return SingletonObject<DepotMediator>.GetInst();
            case "panel_ui_lottery":
                return SingletonObject<LotteryMediator>.GetInst();
            case "panel_ui_equipstrength":
                return SingletonObject<EquipStrengthMediator>.GetInst();
            case "panel_ui_mercenaryshop":
                return MercenaryShopMediator.GetInst();
            case "panel_ui_secretshop":
                return SingletonObject<SecretShopMediator>.GetInst();
            case "panel_ui_fuwenshop":
                return FuwenShopMediator.GetInst();
            case "panel_ui_transform":
                return TransformMediator.GetInst();
            case "panel_ui_spaceshop":
                return SpaceShopMediator.GetInst();
            case "panel_ui_maptrusteeship":
                return MapTrusteeshipMediator.GetInst();
            default:
                return null;
        }
    }

    public void SetCommonGold(int goldNum)
    {
        // Sends the value to every registered mediator that is currently open; closed mediators
        // are not updated.
        foreach (KeyValuePair<string, BaseMediator> item in m_BaseMediatorDict)
        {
            if (item.Value.IsOpen)
            {
                item.Value.SetGold(goldNum);
            }
        }
    }

    public void SetCommonDiamond(int diamondNum)
    {
        // Same broadcast rule as SetCommonGold: only open mediators receive the new diamond count.
        foreach (KeyValuePair<string, BaseMediator> item in m_BaseMediatorDict)
        {
            if (item.Value.IsOpen)
            {
                item.Value.SetDiamond(diamondNum);
            }
        }
    }

    public void SetRedDiamond(int redDiamondNum)
    {
        // Same broadcast rule as SetCommonGold: only open mediators receive the red diamond count.
        foreach (KeyValuePair<string, BaseMediator> item in m_BaseMediatorDict)
        {
            if (item.Value.IsOpen)
            {
                item.Value.SetRedDiamond(redDiamondNum);
            }
        }
    }
}
