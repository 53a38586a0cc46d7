/*
 * Wraps a UI panel GameObject: it builds named wrapper objects from the widget entries recorded on
 * the root, collects the atlases those widgets name, and controls showing and hiding.
 * SetActive(true) goes through FirstInit, which does one-time setup and then calls ShowUICallback.
 * That callback starts asynchronous atlas loads and either shows the panel at once or, for pop-up
 * panels, waits until every load has completed. Hiding goes straight to Show(false), and root
 * panels with Fade set show and hide through an alpha tween that ends in OnCloseFinish.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class CPanel : CElementBase
{
    #region variables
    /// <summary>
    /// Element wrappers keyed by recorded element name; AddElementBase refuses a second entry with
    /// the same name.
    /// </summary>
    private Dictionary<string, CElementBase> m_elementBaseDict = new Dictionary<string, CElementBase>();
    //存放子节点的父物体
    protected GameObject m_parentObj;
    //是否有层级关系 后开的界面永远在最前 如果是true 设置后开界面位置在最前
    private bool m_bPopUp = false;
    //是否淡入淡出 开关界面采用淡入淡出效果
    private bool m_bFade = false;
    //初始化标示符
    private bool m_bInit = false;
    //层级
    private int m_layer;

    //是否需要等待图集加载完毕为界面显示
    private bool m_bWaitForOpen = false;
    //是否立刻关闭界面
    private bool m_bImmediatelyClose = false;

    //是否是根节点标志
    private bool m_bRootPanel;
    public delegate void ShowUICallBack();
    /// <summary>
    /// Invoked on each show after the panel is activated, on both the fade path and the plain path.
    /// </summary>
    public ShowUICallBack OnShowUICallBack;//刷新一些内容 界面从后台切换到前台的时候会刷新
    private UIPanel m_panel = null;

    /// <summary>
    /// Distinct atlas paths found by InitAtlas; LoadAtlas marks each one as in use when it requests
    /// it.
    /// </summary>
    private List<CPanelAtlasInfo> panelUseAtlas = new List<CPanelAtlasInfo>();
    //界面使用的图集个数
    private int lastAtlasCount = 0;

    //在UIPanel上有Image换精灵功能，则添加释放粒子的delegate
    public ReleaseCallback m_releaseCallback = null;

    /// <summary>
    /// Filled by InitAtlas, including inactive children, and walked again by LoadAtlasCompleted to
    /// assign loaded atlases, so InitAtlas must run before any load completes.
    /// </summary>
    private UISprite[] m_uiSprites;
    private UIPopupList[] m_popupLists;
    //公用的图集
    static private List<string> m_commonAtlas = new List<string>();
    /// <summary>
    /// Visibility most recently requested through SetActive; the asynchronous paths check it so a
    /// panel closed during atlas loading is not shown.
    /// </summary>
    private bool m_bCurrActive;

    private RegisterEvent m_initCallback;
    private object[] m_initArgs;

    /// <summary>
    /// Scratch list shared by all panels, used by InitAtlas only to skip duplicate paths and
    /// emptied at its end.
    /// </summary>
    private static List<string> addList = new List<string>();
    #endregion

    #region property
    public bool ImmediateClose
    {
        set
        {
            m_bImmediatelyClose = value;
        }
    }
    public bool PopUP
    {
        get
        {
            return m_bPopUp;
        }
        set
        {
            m_bPopUp = value;
        }
    }
    public bool Fade
    {
        get
        {
            return m_bFade;
        }
        set
        {
            m_bFade = value;
        }
    }

    public GameObject ParentObj
    {
        get
        {
            return m_parentObj;
        }
        set
        {
            m_parentObj = value;
            // The parent reference is stored regardless, but reparenting happens only when both
            // objects exist.
            if (value != null && m_Obj != null)
            {
                m_Obj.transform.parent = value.transform;
                m_Obj.layer = value.layer;
                // Assigning transform.parent keeps the world position, so this places the panel at
                // its old world coordinates relative to the new parent; rotation and scale are
                // then reset.
                m_Obj.transform.localPosition = m_Obj.transform.position;
                m_Obj.transform.localRotation = Quaternion.identity;
                m_Obj.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Depth and PanelAlpha both read through GetUIPanel, so they throw when the panel has no
    /// GameObject.
    /// </summary>
    public int Depth
    {
        get { return GetUIPanel.depth; }
        set { GetUIPanel.depth = value; }
    }

    public float PanelAlpha
    {
        get { return GetUIPanel.alpha; }
        set { GetUIPanel.alpha = value; }
    }

    public UIPanel GetUIPanel
    {
        get
        {
            // The component is looked up on every call rather than cached.
            if (null == m_Obj)
                return null;
            return m_Obj.GetComponent<UIPanel>();
        }
    }
    #endregion

    #region constructure logic
    public CPanel(bool bRoot = false)
    {
        m_bPopUp = false;
        m_bInit = false;
        m_bWaitForOpen = false;

        m_bRootPanel = bRoot;
        // The static common atlas list is filled once, by the first panel constructed.
        if (m_commonAtlas.Count == 0)
        {
            m_commonAtlas.Add(UITool.GetAtlasUIRelativePath("atlas_ui_singlegame"));
        }
    }

    //遍历各个节点
    private void Ergodic(GameObject obj)
    {
        if (null == obj)
            return;

        // Only the root object's RecordTransform is read; each recorded entry becomes an element
        // through AddElementBase.
        RecordTransform recordTransform = obj.GetComponent<RecordTransform>();

        if (recordTransform != null)
        {
            List<RecordTransformInfo> list = recordTransform.TransList;
            foreach (RecordTransformInfo info in list)
            {
                AddElementBase(info);
            }
        }
    }

    #endregion

    #region function

    public void InitSound()
    {
        
    }

    /// <summary>
    /// 只能执行init
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="args"></param>
    public void FirstInit(RegisterEvent callback, params object[] args)
    {
        // The latest callback and arguments are stored even when setup has already run.
        m_initCallback = callback;
        m_initArgs = args;
        // First call builds elements, gathers atlases, runs the callback and then marks the panel
        // initialised; later calls only run the callback with the given arguments.
        if (!m_bInit)
        {
            
            Ergodic(m_Obj);
            InitAtlas();
            if (m_initCallback != null)
            {
                m_initCallback(m_initArgs);
            }
            m_bInit = true;
        }
        else
        {
            if (callback != null)
            {
                callback(args);
            }
        }
    }

    /// <summary>
    /// 获得当前界面的使用的图集
    /// </summary>
    void InitAtlas()
    {
        if (m_Obj == null)
            return;

        // Rebuilt from scratch; a path is kept only if it is non-empty and not the literal text
        // "null", and each distinct path appears once even when sprites and popup lists share it.
        panelUseAtlas.Clear();
        m_uiSprites = m_Obj.GetComponentsInChildren<UISprite>(true);
        foreach (UISprite sprite in m_uiSprites)
        {
            string path = sprite.RecordAtlasName;
            if (!string.IsNullOrEmpty(path) && !path.Equals("null"))
            {
                if (!addList.Contains(path))
                {
                    CPanelAtlasInfo info = new CPanelAtlasInfo();
                    info.atlasPath = path;
                    info.bUse = false;
                    panelUseAtlas.Add(info);
                    addList.Add(path);
                }
            }
        }
        //获得popList上的图集
        m_popupLists = m_Obj.GetComponentsInChildren<UIPopupList>(true);
        foreach (UIPopupList popup in m_popupLists)
        {
            string path = popup.RecordAtlasName;
            if (!string.IsNullOrEmpty(path) && !path.Equals("null"))
            {
                if (!addList.Contains(path))
                {
                    CPanelAtlasInfo info = new CPanelAtlasInfo();
                    info.atlasPath = path;
                    info.bUse = false;
                    panelUseAtlas.Add(info);
                    addList.Add(path);
                }
            }
        }

        // Emptying the shared list lets the next panel's InitAtlas treat every path as new.
        addList.Clear();
    }

    private void ShowUICallback(params object[] args)
    {
        if (null == m_Obj)
            return;

        m_bWaitForOpen = false;
        // Pop-up panels wait for all loads before showing; other panels show immediately and
        // receive their atlases as each load completes. Example: a non-pop-up panel with two
        // atlases calls LoadAtlas, leaves m_bWaitForOpen false and is shown at once.
        if (panelUseAtlas.Count > 0 && m_bCurrActive)
        {
            if (m_bPopUp)
            {
                m_bWaitForOpen = true;
            }
            LoadAtlas();
        }
        if (!m_bWaitForOpen)
            Show(m_bCurrActive);
    }

    /// <summary>
    /// 不开启界面 只是预加载
    /// </summary>
    public void PreloadUI()
    {
        // Runs the one-time setup without showing the panel: the callback only clears the wait
        // flag, and no atlas loads are started.
        this.FirstInit(PreloadUICallback);
    }

    private void PreloadUICallback(params object[] args)
    {
        m_bWaitForOpen = false;
    }
    
    //用异步加载界面需要的图集
    private void LoadAtlas()
    {
        // lastAtlasCount holds the outstanding loads and each completion decrements it. Example:
        // three atlases set it to 3, and the third completion brings it to 0 and calls
        // WaitForOpen.
        lastAtlasCount = panelUseAtlas.Count;
        if (lastAtlasCount == 0)
        {
            WaitForOpen();
        }
        else
        {
            if (m_bFade)
            {
                // With fading on, the object is deactivated directly while loading, bypassing
                // Show, so no release callback fires.
                base.SetActive(false);
            }
            int count = panelUseAtlas.Count;
            for (int i = 0; i < count; ++i)
            {
                panelUseAtlas[i].bUse = true;
                string path = panelUseAtlas[i].atlasPath;
                // Each load reports back to LoadAtlasCompleted, and the order in which they
                // complete does not matter.
                LoadHelp.LoadObject(path, UITool.GetAtlasUIRelativePath(path), ThreadPriority.Normal, LoadAtlasCompleted);
            }
            
        }
    }

    private void LoadAtlasCompleted(string interim, UnityEngine.Object asset)
    {
        // The asset must be a GameObject, or this cast throws; interim is compared with each
        // sprite's and popup list's recorded atlas name to pick which widgets receive the atlas.
        GameObject go = (GameObject)asset;
        UIAtlas m_atlas = go.GetComponent<UIAtlas>();
        foreach (UISprite sprite in m_uiSprites)
        {
            if (sprite.RecordAtlasName.Equals(interim))
                sprite.atlas = m_atlas;
        }

        foreach (UIPopupList popup in m_popupLists)
        {
            if (popup.RecordAtlasName.Equals(interim))
                popup.atlas = m_atlas;
        }
        lastAtlasCount--;
        // At or below zero, every requested atlas has arrived.
        if (lastAtlasCount <= 0)
        {
            WaitForOpen();
        }
    }

    /// <summary>
    /// 所有界面需要的图集加载完毕，显示界面
    /// </summary>
    private void WaitForOpen()
    {
        // Shows only if a pop-up is still waiting and the panel was not closed meanwhile; clearing
        // the flag makes later calls do nothing.
        if (m_bWaitForOpen && m_bCurrActive)
        {
            Show(true);
            m_bWaitForOpen = false;
        }
    }

    /// <summary>
    /// 设置者显示
    /// </summary>
    /// <param name="bActive">If set to <c>true</c> b active.</param>
    override public void SetActive(bool bActive)
    {
        // Stored first so the asynchronous show path sees the latest request.
        m_bCurrActive = bActive;
        if (bActive)
        {
            // Passing null makes the params array itself null; ShowUICallback does not read it.
            FirstInit(ShowUICallback, null);
            
        }
        else
        {
            Show(bActive);
        }
    }

    private UITweenControl<TweenAlpha> m_panelTweenAlpha;

    private void Show(bool bShow)
    {
        // The fade path applies only to a root panel with Fade set, and is skipped when closing
        // with ImmediateClose set; every other case uses the plain path below.
        if (m_bRootPanel)
        {
            if (m_bFade)
            {
                //关闭界面的时候没有渐变效果,确保界面被刷新掉
                if (!m_bImmediatelyClose || bShow)
                {
                    // The UIPanel and tween controller are fetched and created once, on the first
                    // faded show or close.
                    if (m_Obj != null && m_panel == null)
                    {
                        m_panel = m_Obj.GetComponent<UIPanel>();
                        m_panelTweenAlpha = new UITweenControl<TweenAlpha>();
                    }
                    if (m_panel != null)
                    {
                        // Clearing earlier tween events keeps a pending close callback from hiding
                        // the panel after it is reopened mid-fade.
                        m_panelTweenAlpha.RemoveEventDelegate();
                        if (bShow)
                        {
                            // Alpha is zeroed before activation so the panel does not appear at
                            // full opacity before the fade-in tween starts.
                            PanelAlpha = 0;
                            InitLabelText();
                            base.SetActive(bShow);
                            m_panelTweenAlpha.Begin(m_Obj, 0, 1f, 0.3f, 0);
                            if (OnShowUICallBack != null)
                            {
                                OnShowUICallBack();
                            }
                        }
                        else
                        {
                            PanelAlpha = 1;
                            m_panelTweenAlpha.Begin(m_Obj, 1f, 0, 0.3f, 0);
                            // The object stays active while it fades out; OnCloseFinish
                            // deactivates it when the tween reports completion.
                            m_panelTweenAlpha.SetFinishCallBack(OnCloseFinish);
                        }
                    }
                    else
                    {
                        Debug.LogError("panel:" + m_Obj.name + " has not uipanel");
                    }
                    return;
                }
            }
        }

        //关闭界面的时候没有渐变效果,确保界面被刷新掉
        {
            // Plain path: activate or deactivate at once, firing the release callback on close.
            base.SetActive(bShow);
            if (!bShow)
            {
                if (m_releaseCallback != null)
                    m_releaseCallback();
            }
            else
            {
                InitLabelText();
                // Only this path clears ImmediateClose, so after a plain show the next close uses
                // the fade again on a fading root panel.
                ImmediateClose = false;
                
                if (OnShowUICallBack != null)
                {
                    OnShowUICallBack();
                }
            }
        }
    }

    private void OnCloseFinish()
    {
        // For faded closes, deactivation and release happen only here, after the fade-out tween
        // ends.
        base.SetActive(false);
        if (m_releaseCallback != null)
            m_releaseCallback();
    }

    public void AddElementBase(RecordTransformInfo info)
    {
        CElementBase elementBase = null;
        // Maps the recorded element type to its wrapper class; any other type creates nothing and
        // is ignored without a log.
        switch (info.type)
        {
            case eElementType.eBtn:
                {
                    elementBase = new CButton();
                    break;
                }
            case eElementType.eLabel:
                {
                    elementBase = new CLabel();
                    break;
                }
            case eElementType.eSprite:
                {
                    elementBase = new CSprite();
                    break;
                }
            case eElementType.eCheckbox:
                {
                    elementBase = new CCheckbox();
                    break;
                }
            case eElementType.eScrollBar:
                {
                    elementBase = new CScrollBar();
                    break;
                }
            case eElementType.eProgressBar:
                {
                    elementBase = new CProgressBar();
                    break;
                }
            case eElementType.ePopupList:
                {
                    elementBase = new CPopupList();
                    break;
                }
            case eElementType.eInput:
                {
                    elementBase = new CInput();
                    break;
                }
            case eElementType.eTabBtn:
                {
                    elementBase = new CTabButton();
                    break;
                }
            case eElementType.eUITexture:
                {
                    elementBase = new CUITexture();
                    break;
                }
            case eElementType.eDynamicComponent:
                {
                    elementBase = new CDynamicComponent();
                    break;
                }
            case eElementType.eSlider:
                {
                    elementBase = new CSlider();
                    break;
                }
            default:
                break;
        }
        if (elementBase != null)
        {
            // A duplicate name is logged and the first element kept; the new wrapper is dropped
            // before Init runs.
            if (m_elementBaseDict.ContainsKey(info.Name))
            {
                MyLog.LogError("AddElementBase error,panel:" + m_name + " has the same key:" + info.Name);
                return;
            }
            // Name, parent panel and object are set before Init so Init can use them.
            elementBase.ElementName = info.Name;
            elementBase.ParentPanel = this;
            elementBase.ElementObj = info.trans.gameObject;
            elementBase.Init();
            m_elementBaseDict.Add(info.Name, elementBase);
        }
    }

    public CElementBase GetElementBase(string elementName, bool bError = true)
    {
        CElementBase result = null;
        m_elementBaseDict.TryGetValue(elementName, out result);
        // A missing name returns null, and logs an error unless bError is false.
        if (result == null && bError)
        {
            MyLog.LogError("panel:" + m_name + " Can't find elementBase:" + elementName);
        }
        return result;
    }

    /// <summary>
    /// Returns null both when the name is missing, with an error log, and when the element is not
    /// of type T, without a log.
    /// </summary>
    public T GetElement<T>(string elementName) where T : CElementBase { return GetElementBase(elementName) as T; }

    public void ReleaseAllParticle(eObjectDestroyType type = eObjectDestroyType.Memory)
    {
        // Every registered element releases its particles with the same destroy type.
        foreach (var elementBase in m_elementBaseDict)
        {
            elementBase.Value.ReleaceParticle(type);
        }
    }
    
    /// <summary>
    /// 设置当前界面所有节点的层级
    /// </summary>
    /// <param name="layer">Layer.</param>
    /// <param name="includeChildren">为true时把层级设置到所有子节点</param>
    public void SetLayer(int layer, bool includeChildren = true)
    {
        // The layer is stored even when it is not applied, so GetLayer can report a layer no
        // object carries.
        m_layer = layer;
        if (includeChildren && m_Obj != null)
        {
            Common.SetObjectAlllayer(this.m_Obj, m_layer);
        }
    }

    public int GetLayer()
    {
        return m_layer;
    }
    #endregion

}
