/*
 * Drives the lifecycle of a UI panel. Open sets the state to Loading, collects resource paths (the
 * component paths plus any that a subclass adds in Loading) and requests each one through
 * LoadHelp. Completions are counted in LoadResourceCompleted; when the last one arrives, or at
 * once if nothing was queued, it loads the panel prefab, or calls DirectOpen if the prefab is
 * already loaded. LoadPanelComplete instantiates the prefab and registers it with UIManager, then
 * either keeps it hidden as a preload or opens it. DirectOpen applies per-panel settings,
 * registers the window, runs the one-time hooks and fires the stored callback. The tween helpers
 * play open and close move and scale animations through controllers taken from the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseMediator
{
    /// <summary>
    /// Open durations are used by StartTweenAnim and StartTweenPositionAnim; the close pair is used
    /// only by EndTweenAnim.
    /// </summary>
    const float MOVE_TIME_OPEN = 0.3f; 
    const float SCALE_TIME_OPEN = 0.4f;

    const float MOVE_TIME_CLOSE = 0.15f;
    const float SCALE_TIME_CLOSE = 0.1f;

    /// <summary>
    /// Open sets Loading until loading finishes, DirectOpen sets Open, and Close or a preload sets
    /// Close.
    /// </summary>
    public enum eBaseMediatorState
    {
        None,
        Open,
        Close,
        Loading
    }

    /// <summary>
    /// Set once InitArg, AddBoxCollider and AddEvent have run, either in the preload branch of
    /// LoadPanelComplete or in DirectOpen, so they are not repeated.
    /// </summary>
    protected bool isInited = false;
    protected eBaseMediatorState mediatorState = eBaseMediatorState.None;
    /// <summary>
    /// Cleared by the first DirectOpen, so FirstOpen runs once per mediator.
    /// </summary>
    protected bool isFirstOpen = true;


	private CPanel m_panel;																// panel obj in prefab
	private Transform transform;														// transform of panel obj
	private int m_depthIndex = 0;														// m_depthindex of panel obj
	private UICamera uicamera = null;													// uicammera of panel obj
	private Camera mycamera = null;														// mycammera of panel obj
    private AnchorCamera anchorcamera = null;                                           // anchorcamera of panel obj
    public const string ComponentFirstName = "component_";                           // name start of component views
    protected string panelName = string.Empty;													// panel name
	private int m_layer = 0;															// layer of panel obj

	private bool m_bFixed = false;														// panel is fixed ?
	private bool m_bAddCollider = false;												// panel add collider
    private bool m_bConflict = false;                                                   // conflict panel
	/// <summary>
	/// Set in LoadPanelComplete; from then on, finished loads go straight to DirectOpen instead of
	/// LoadPanel.
	/// </summary>
	private bool m_bLoadPanelCompleted = false;											// end load panel


	/// <summary>
	/// Component names are turned into paths by UITool and queued for preloading on every Open.
	/// </summary>
	public BaseMediator(string name, params string[] components)						// base ui panel (name of panel, subs of panel)
    {
        panelName = name;
		m_components = components;
		m_bLoadPanelCompleted = false;
		
    }

	#region Open

	// 打开,有加载进程
    public virtual void Open(LoadUICallback callback = null)								
	{
        // When already open, the callback fires at once and nothing is reloaded.
        if (mediatorState == eBaseMediatorState.Open)
        {
            if (callback != null)
                callback();
            return;
        }

		// Stored before the Loading check, so a second Open during loading replaces the first
		// caller's callback; only the latest one is fired by DirectOpen.
		m_callback = callback;

        if (mediatorState == eBaseMediatorState.Loading)
            return;

        mediatorState = eBaseMediatorState.Loading;
		
		StartLoading();

		// 提前加载要显示的图集，为了一开始就按照正确的层次进行创建
		if (m_components != null)
        {
            for (int index = 0, len = m_components.Length; index < len; ++index)
			{
				PreloadResources(UITool.GetComponentRelativePath(m_components[index]));
			}
        }
			
		// Subclass hook; PreloadResources calls made here join the same list before EndLoading
		// requests it.
		Loading();						// 自定义加载

		EndLoading();

		// With an empty list no completion callback will ever arrive, so the next step runs here
		// directly; otherwise LoadResourceCompleted runs it after the last load.
		if (m_loadResourceList.Count <= 0)
		{
			if (!m_bLoadPanelCompleted)
			{
				LoadPanel();
			}
			else
			{
				DirectOpen();
			}

			// fix bug localizationby as list not update
			NGUIText.Update();
		}
    }

	/// <summary>
	/// Resets the list and the counter so a reopen counts only its own loads.
	/// </summary>
	private void StartLoading()
	{
		m_loadResourceList.Clear();
		m_loadCount = 0;
	}

	/// <summary>
	/// Sends one request per queued path, using the path as both name and location; each completion
	/// lands in LoadResourceCompleted.
	/// </summary>
	private void EndLoading()
	{
		for (int i = 0; i < m_loadResourceList.Count; i++)
		{
			LoadHelp.LoadObject(m_loadResourceList[i], m_loadResourceList[i]
				, ThreadPriority.High, LoadResourceCompleted, false, true);
		}
	}


	// 按指定坐标打开
	public virtual void Open(float xpercentage, float ypercentage, LoadUICallback callback)
	{
		// Only stored for subclasses before delegating to the normal Open.
		xPercentage = xpercentage;
		yPercentage = ypercentage;
		Open(callback);

	}

	protected float xPercentage = 0;

	protected float yPercentage = 0;

	#endregion

	protected virtual void Loading()													// 自定义加载
	{

	}

	/// <summary>
	/// Holds the paths loaded by the current Open and keeps them afterwards so Release can free
	/// them.
	/// </summary>
	private List<string> m_loadResourceList = new List<string>();
	protected void PreloadResources(string path)										// 添加图集 添加要加载的文件
	{
		// Duplicates are dropped, so each path is requested once and the completion count can
		// match the list length.
		if (m_loadResourceList.Contains(path))
		{
			return;
		}
		m_loadResourceList.Add(path);
	}

	/// <summary>
	/// Proceeds only when the counter reaches the list length: with three paths, the first two
	/// callbacks just increment and the third triggers LoadPanel or DirectOpen. The asset argument
	/// is not read.
	/// </summary>
	private void LoadResourceCompleted(string interim, UnityEngine.Object asset)
	{
		m_loadCount++;
		if (m_loadCount == m_loadResourceList.Count)
		{
			if (!m_bLoadPanelCompleted)
			{
				LoadPanel();
			}
			else
			{
				DirectOpen();
			}

			// fix bug localizationby as list not update
			NGUIText.Update();
		}
	}


	/// <summary>
    /// 关闭界面
    /// </summary>
    public virtual void Close(CButton source = null)									// close ui panel
    {
        // When not open (None, Loading or Close), only the state changes. If this happens during a
        // first load, LoadPanelComplete later sees Close and leaves the panel hidden.
        if(mediatorState != eBaseMediatorState.Open)
        {
			mediatorState = eBaseMediatorState.Close;
			return ;
        }
        if (m_panel == null)
            return;
		SingletonObject<UIManager>.GetInst().CloseWnd(this);
        mediatorState = eBaseMediatorState.Close;

        // IsOpen is false now that the state is Close, so this hides the panel.
        m_panel.SetActive(IsOpen);

		// release all particle
		m_panel.ReleaseAllParticle(eObjectDestroyType.Memory);
		
	}

	/// <summary>
	/// Frees every loaded path except those containing "uiresources/component", which stay loaded;
	/// the panel calls this through m_releaseCallback.
	/// </summary>
	protected virtual void Release()													// called when close, release resource
	{
        for (int i = 0; i < m_loadResourceList.Count; i++)
		{
			if (m_loadResourceList[i].Contains("uiresources/component"))
			{
				continue;
			}
			LoadHelp.RemoveObject(m_loadResourceList[i], true);
		}
		m_loadResourceList.Clear();

			
	}


	protected virtual void UpdatePanel()																						// update ui panel, if current language not equals the new language
	{
		// Labels are reset only when the configured language differs from the last one applied;
		// the field starts at Chinese, so a first open under Chinese resets nothing.
		if (m_currLanguageType != SingletonObject<CGameConfig>.GetInst().LanguageType)
		{
			ResetLabelLanguage();
			m_currLanguageType = SingletonObject<CGameConfig>.GetInst().LanguageType;
		}
		
	}


	protected virtual void ResetLabelLanguage()																				// set all label to use current chinese font
	{

	}


	/// <summary>
	/// 每帧更新
	/// </summary>
	public virtual void Update()
	{

	}

	// 晚期更新 - 效果用
	public virtual void LateUpdate()
	{

	}

    /// <summary>
    /// 预加载UI与它使用到的图
    /// </summary>
    public virtual void PreloadUI()																							// preload ui
    {
        // Only acts before the prefab exists. Setting Close makes LoadPanelComplete take the
        // hidden-preload branch, and the component loads here have no callback, so they are not
        // counted.
        if (!m_bLoadPanelCompleted)
        {
            mediatorState = eBaseMediatorState.Close;
			if (m_components != null)
			{
				for (int i = 0, len = m_components.Length; i < len; i++)
				{
                    LoadHelp.LoadObject(string.Empty, UITool.GetComponentRelativePath(m_components[i]),
						ThreadPriority.High, null, false, true);
				}
			} 
						
			LoadPanel();
		}
    }



    #region Tween

    // tweenPosition
    public void StartTweenAnim(GameObject m_Obj,
        Vector3 startpos,
        Vector3 endpos,
        bool bscale = true,
        EventDelegate.Callback moveCallBack = null, 
		bool m_bIsactive = false)
    {
        StartTweenAnim(m_Obj, startpos, endpos, AnimationCurveTool.CurveBaseType.SubCurve, bscale, moveCallBack, m_bIsactive);
    }

    public void StartTweenAnim(GameObject m_Obj,
        Vector3 startpos,
        Vector3 endpos,
        AnimationCurveTool.CurveBaseType curvebool,
        bool bscale = true,
        EventDelegate.Callback moveCallBack = null, 
		bool m_bIsactive = false)
    {
        if (m_Obj == null)
            return;

        // The tween controllers come from the panel, so nothing can play until it is loaded.
        if (panel == null)
            return;

        // Stored so EndTweenAnim can play the reverse move; m_TempObj is the object NewTween
        // scales.
        m_startPos = startpos;
        m_endPos = endpos;
        m_TempObj = m_Obj;

        bHasStartAnim = true;
        if (m_tweenPosition == null)
        {
            m_tweenPosition = panel.GetTweenPosition();
        }
        if (m_tweenScale == null)
        {
            m_tweenScale = panel.GetTweenScale();
        }

        // 播放动画的时候锁死
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(true);

        m_tweenPosition.Begin(m_Obj, m_startPos, m_endPos,
                        MOVE_TIME_OPEN, 0f, curvebool, UITweener.Method.Linear,
                        UITweener.Style.Once);

        if (bscale)
        {
            m_tweenScale.Begin(m_Obj, Vector3.zero, Vector3.one,
                            SCALE_TIME_OPEN, 0f, curvebool, UITweener.Method.Linear,
                            UITweener.Style.Once);
        }


        // Scales from zero to 1.2 as an overshoot; NewTween is the step that brings it back to
        // one.
        if (m_bIsactive)
        {
            m_tweenScale.Begin(m_Obj, Vector3.zero, new Vector3(1.2f, 1.2f),
                            SCALE_TIME_OPEN, 0f, curvebool, UITweener.Method.Linear,
                            UITweener.Style.Once);
        }


        m_tweenPosition.SetFinishCallBack(moveCallBack);
    }

    /// <summary>
    /// Clears earlier delegates on the scale tween, then plays a 0.2-second scale of m_TempObj from
    /// 1.2 to one and attaches moveCallBack and NewCallBack as finish callbacks.
    /// </summary>
    public void NewTween(EventDelegate.Callback moveCallBack = null)
    {
		m_tweenScale.RemoveEventDelegate();
        m_tweenScale.Begin(m_TempObj, new Vector3(1.2f, 1.2f), Vector3.one,
                        0.2f, 0f, AnimationCurveTool.CurveBaseType.SubCurve, UITweener.Method.Linear,
                        UITweener.Style.Once);

        m_tweenScale.SetFinishCallBack(moveCallBack);
        m_tweenScale.SetFinishCallBack(NewCallBack);
    }

	void NewCallBack()
	{
		SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
	}

	protected GameObject m_TempObj;
    Vector3 m_startPos;
    Vector3 m_endPos;

	/// <summary>
	/// Plays the closing move from the positions stored by the last StartTweenAnim, at the shorter
	/// close durations, and shrinks the object to zero when bscale is set.
	/// </summary>
	public void EndTweenAnim(GameObject m_Obj,
		Vector3 startpos,
		Vector3 endpos,
		bool bscale = true,
		EventDelegate.Callback moveCallBack = null)
	{
		if (m_Obj == null)
			return;

		if (m_tweenPosition == null)
		{
			m_tweenPosition = panel.GetTweenPosition();
		}
		if (m_tweenScale == null)
		{
			m_tweenScale = panel.GetTweenScale();
		}

		// 播放动画的时候锁死
		SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(true);

		// The stored end and start positions are swapped to reverse the opening move.
		m_tweenPosition.Begin(m_Obj, m_endPos, m_startPos,
						MOVE_TIME_CLOSE, 0f, AnimationCurveTool.CurveBaseType.SubCurve, UITweener.Method.Linear,
						UITweener.Style.Once);

		if (bscale)
		{
			m_tweenScale.Begin(m_Obj, Vector3.one, Vector3.zero,
							SCALE_TIME_CLOSE, 0f, AnimationCurveTool.CurveBaseType.SubCurve, UITweener.Method.Linear,
							UITweener.Style.Once);
		}

		m_tweenPosition.SetFinishCallBack(moveCallBack);
	}


	/// <summary>
	/// A move-only open animation between the given positions; they are not stored for
	/// EndTweenAnim.
	/// </summary>
	public void StartTweenPositionAnim(GameObject m_Obj,
		Vector3 startpos,
		Vector3 endpos,
		EventDelegate.Callback moveCallBack = null)
	{
		if (m_Obj == null)
			return;

		if (panel == null)
			return;

		if (m_tweenPosition == null)
		{
			m_tweenPosition = panel.GetTweenPosition();
		}

		// 播放动画的时候锁死
		SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(true);

		m_tweenPosition.Begin(m_Obj, startpos, endpos,
						MOVE_TIME_OPEN, 0f, AnimationCurveTool.CurveBaseType.SubCurve, UITweener.Method.Linear,
						UITweener.Style.Once);

		m_tweenPosition.SetFinishCallBack(moveCallBack);
	}

	protected UITweenControl<TweenPosition> m_tweenPosition = null;
	protected UITweenControl<TweenScale> m_tweenScale = null;

	public bool bHasStartAnim = false;

    #endregion

    public eBaseMediatorState State { get { return mediatorState; } set { mediatorState = value; } }
	public bool IsOpen { get { return mediatorState == eBaseMediatorState.Open; } }						// 是否打开
    public Transform MyTrans { get { return transform; } }													// own transform of panel obj



    /// <summary>
    /// The getter returns local x and y, or zero without a transform. The setter moves only when a
    /// BoxCollider exists and shifts x by half its width: with a size.x of 3000 and a value.x of 0,
    /// x becomes 1500. z is kept.
    /// </summary>
    public Vector2 Position
    {
        get
        {
            if (transform == null)
				return Vector2.zero;
			return transform.localPosition;
        }
        set
        {
			if (transform != null)
			{
				Vector3 oldPos = transform.localPosition;
				BoxCollider box = transform.GetComponent<BoxCollider>();
				if (box != null)
				{
					float xPos = value.x + box.size.x/2;
					float yPos = value.y;
					transform.localPosition = new Vector3(xPos, yPos, oldPos.z);
				}
			}
        }
    }

	public string PanelName { get { return panelName; } }									// 获取面板名字

	public GameObject Panelobj { get { return m_panel.ElementObj; } }						// 获取面板控件

	public bool ImmediateClose { set { m_panel.ImmediateClose = value; } }					// 瞬间关闭

	/// <summary>
	/// The getter reads the CPanel depth. The setter acts only on Fixed panels, writing the value
	/// to every UIPanel below the panel object, inactive ones included, except those whose names
	/// contain "component".
	/// </summary>
	public int Depth																		// depth
	{
		
		get
		{
			if (m_panel == null)
				return 0;
			return m_panel.Depth;
		}
		
		set
		{
			if (Fixed && m_panel != null)
			{
				GameObject panelObj = m_panel.ElementObj;
				if (panelObj != null)
				{
					UIPanel[] uiPanels = panelObj.GetComponentsInChildren<UIPanel>(true);
					for (int i = 0; i < uiPanels.Length; ++i)
					{
						if (uiPanels[i].name.Contains("component"))
						{
							continue;
						}

						uiPanels[i].depth = value;
					}
				}
			}
		}
	}

	// Panel pop up
	public bool PopWindow { get { return m_panel.PopUP; } set { m_panel.PopUP = value; } }

	public bool Fixed { get { return m_bFixed; } set { m_bFixed = value; } }

	public bool Collider { get { return m_bAddCollider; } set { m_bAddCollider = value; } }

    public bool IsConflict { get { return m_bConflict; } set { m_bConflict = value; } }                 // 是否是冲突界面

	public bool Fade { get { return m_panel.Fade; } set { m_panel.Fade = value; } }							// 是否变黑

	public void ReleaseParticle()
	{
		if (m_panel != null)
		{
			m_panel.ReleaseAllParticle(eObjectDestroyType.Memory);
		}
	}

    #region preload UI
    string[] m_components = null;
    int m_loadCount = 0;
    /// <summary>
    /// Requests the prefab at the UITool panel path under the name panelName, with
    /// LoadPanelComplete as the callback; an empty name loads nothing and the state stays Loading.
    /// </summary>
    public virtual void LoadPanel()                                                         // load panel
    {
        if (string.IsNullOrEmpty(panelName))
            return;

		LoadHelp.LoadObject(panelName, UITool.GetPanelRelativePath(panelName)
			, ThreadPriority.High, LoadPanelComplete, false, false);
    }

    public void LoadPanelComplete(string name, UnityEngine.Object asset) 
    {
        // A transform is already set once the prefab has been instantiated, so a repeated
        // completion is ignored.
        if (transform != null)
            return;
		
        UnityEngine.GameObject panelObj = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(asset);
        panelObj.name = name;

        transform = panelObj.transform;

        // The wrapper returned by UIManager is what every later panel call in this class goes
        // through.
        m_panel = SingletonObject<UIManager>.GetInst().AddPanel(this, panelObj) as CPanel;

		m_layer = m_panel.GetLayer();

        m_bLoadPanelCompleted = true;

        // The state is Close after PreloadUI or after a Close during loading; the panel is then
        // initialized but left inactive, and any other state opens it now.
        if (mediatorState == eBaseMediatorState.Close)
        {
            if (!isInited)
            {
				m_panel.PreloadUI();
				InitArg();                                                                 // init arguments
				AddBoxCollider();

				AddEvent();																// add event on panel

				m_panel.m_releaseCallback = Release;

            }
            isInited = true;

			panelObj.SetActive(false);

        }

        else
        {
            DirectOpen();
        }
    }




    private eLanguageType m_currLanguageType = eLanguageType.LANGUAGE_TYPE_CHINESE;

    /// <summary>
    /// Four named panels get fixed settings with depths 100, 1, 800 and 999. Every other panel
    /// takes its values from UIManager.GetPanelInfo and keeps its defaults when no entry is found.
    /// </summary>
    private void InitArg()																		// init arguments
    {
		if (!string.IsNullOrEmpty(panelName))
		{
			if (panelName.Equals("panel_ui_splash"))						// 开机动画界面
			{
				Fixed = true;
				Depth = 100;
				PopWindow = true;
				Fade = false;
				Collider = true;
			}
			else if (panelName.Equals("panel_ui_loading"))					// 缓冲界面 （CG过渡）
			{
				Fixed = true;
				Depth = 1;
				PopWindow = true;
				Fade = false;
				Collider = true;
			}
			else if (panelName.Equals("panel_ui_loadasset"))				// 分卷包界面
			{
				Fixed = true;
				Depth = 800;
				PopWindow = true;
				Fade = false;
				Collider = true;
			}
            else if (panelName.Equals("panel_ui_loadassetmsb"))             // 分卷包界面(几个分包)
            {
                Fixed = true;
                Depth = 999;
                PopWindow = true;
                Fade = false;
                Collider = true;
            }
			else
			{
                PanelContent info = UIManager.GetPanelInfo(panelName);
                if (info != null)
                {
                    Depth = info.Depth;
                    Fixed = info.IsFixed;      

                    PopWindow = info.PopWindow;
                    Fade = info.IsFade;
                    IsConflict = info.IsConflict;

                    Collider = !info.AddCollider;
                }
			}
		}

    }


	/// <summary>
	/// When Collider is set, ensures a trigger BoxCollider of 3000 by 3000 centered on the panel
	/// root, reusing one that already exists.
	/// </summary>
	private void AddBoxCollider()
	{
		if (Collider)
		{
			BoxCollider boxCollider = transform.GetComponent<BoxCollider>();
			if (null == boxCollider)
			{
				boxCollider = transform.gameObject.AddComponent<BoxCollider>();
			}
			
			boxCollider.center = new Vector3(0f, 0f, 0f);
			boxCollider.size = new Vector3(3000f, 3000f, 0f);
			boxCollider.isTrigger = true;
		}
	}

	protected virtual void AddEvent()																// for init base panel open event
	{

	}
    
    protected virtual void FirstOpen()															// if first open base panel
    {
    }

	/// <summary>
	/// Casts a ray from the mouse position through MyCamera, up to 1000 units, against the panel's
	/// layer only (mask 1 &lt;&lt; m_layer), and is true only when the hit object's name equals
	/// panelName. MyCamera must be assigned beforehand.
	/// </summary>
	protected virtual bool IsPointMe()																// 是否点击自己
	{
		Ray ray = MyCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		hit = new RaycastHit();
		if (Physics.Raycast(ray, out hit, 1000, 1 << m_layer))
		{
			if (hit.transform.name == panelName)
			{
				return true;
			}
		}
		return false;
	}

	public virtual void OpenEffect()																// 开场效果,一般UI打开是拉条，这里可以自定义，在DirectOpen对比打开效果
	{
		
	}

    private void DirectOpen()
    {
        // The state is set first because SetActive(IsOpen) below reads it.
        mediatorState = eBaseMediatorState.Open;

		if (!isInited)																// if base panel has not inited (has not set panel arguments)
		{
			InitArg();
			AddBoxCollider();

		}

		// For table-driven panels, InitArg assigns Depth before Fixed, so the setter may skip it
		// there; this reapplies the table depth on each open of a fixed panel.
		if (Fixed)																	// if base panel is fixed
		{
			PanelContent info = UIManager.GetPanelInfo(panelName);
			if(info != null)
			{
				Depth = info.Depth;
			}
		}
	
			
		SingletonObject<UIManager>.GetInst().OpenWnd(this);
        m_panel.SetActive(IsOpen);

        // Reaching here with isInited false means the panel was never preloaded, so events and the
        // release hook are attached now, once.
        if (!isInited)
        {
            AddEvent();
			m_panel.m_releaseCallback = Release;
        }
        if (isFirstOpen)
        {
            FirstOpen();
        }
        isFirstOpen = false;
        isInited = true;

        // Runs on every open, so a language change made while the panel was closed is applied.
        UpdatePanel();

        // Fires last, after the panel is active and initialized.
        if (m_callback != null)
            m_callback();

	}

	private LoadUICallback m_callback;
    #endregion

    #region 成员的getter/setter,用于MediatorData中序列化和反序列化数据

    public UICamera MyUICamera { get { return uicamera; } set { uicamera = value; } }                //  main ui camera

    public Camera MyCamera { get { return mycamera; } set { mycamera = value; } }                    // panel camera

    public AnchorCamera MyAnchorCamera { get { return anchorcamera; } set { anchorcamera = value; } }                    

    public int DepthIndex { get { return m_depthIndex; } set { m_depthIndex = value; } }            // m_depthIndex as the suffix of panel camera name

    public int Layer { get { return m_layer; } set { m_layer = value; } }                           // uiroot camera layer set to uilayer exclude base panel and unit name

    public CPanel panel { get { return m_panel; } }

    #endregion


	public virtual void SetGold(int goldNum)											// 设置游戏币
	{
	}

    public virtual void SetDiamond(int diamondNum)                                      // 设置蓝砖
    {
    }

    public virtual void SetRedDiamond(int num)                                          // 设置红砖
    {
    }


	#region CButton

	public Transform dragParent { get { return m_dragParent; } }
	protected Transform m_dragParent;

    public virtual CElementBase GetComponent(string component, string index, string elementName)    // Intergrity for component
    {
        return null;
    }

    #endregion
}

/// <summary>
/// Pairs an atlas path with a usage flag; nothing in this file reads or writes it.
/// </summary>
public class CPanelAtlasInfo
{
	public string atlasPath;
	public bool bUse;

	public CPanelAtlasInfo()
	{ }
}
