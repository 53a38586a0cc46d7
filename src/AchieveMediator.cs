/*
 * Builds and shows the achievement list panel. On open, AchieveTab pairs every static achievement
 * definition with its saved progress, or with a fresh zero-progress entry, and raises
 * m_bCreatCard. Update and OnDelayCreatCallBack then take turns to create one AchieveComponent row
 * per delayed callback until MaxShowTargetNum rows exist. After that the scroll view is enabled
 * and handed the rows plus the full data list. AchieveScorllView then recycles that fixed set of
 * rows while dragging, moving rows that leave one edge to the other and rebinding them through
 * SetItemInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// One achievement row: it binds an AchieveData to its labels and button, and lets the player claim
/// the diamond reward once the achievement is complete.
/// </summary>
public class AchieveComponent
{
    private AchieveMediator achieveMediator;
    private CPanel achievePanel;
    private CButton achieveButton;
    private CLabel achieveName;
    private CLabel achieveContent;
    private CLabel achieveProgress;
    private CLabel achieveReward;
    private CLabel hasCompleted;

    private AchieveData achieveInfo;
    private UIDragScrollView dragScrollView;

    public AchieveComponent(AchieveMediator mediator, CPanel panel, AchieveData stAchieve)
    {
        achieveMediator = mediator;
        achieveInfo = stAchieve;
        // The row panel is added through the mediator's dynamic list, so AchieveDynamic must
        // already be assigned (AddEvent) before any row is built.
        achievePanel = achieveMediator.AchieveDynamic.AddItem("component_achieve", true);
        achieveButton = achievePanel.GetElementBase("(Button)getaward", true) as CButton;
        achieveButton.SetClickDelegate(OnAchieveButton, 0u, false, true);
        achieveButton.Text = Common.GetText(2300004);
        achieveName = achievePanel.GetElementBase("(Label)achievetitle", true) as CLabel;
        achieveContent = achievePanel.GetElementBase("(Label)achievecontent", true) as CLabel;
        achieveContent.SetAlpha = 1.0f;
        achieveProgress = achievePanel.GetElementBase("(Label)process", true) as CLabel;
        achieveReward = achievePanel.GetElementBase("(Label)awardnum", true) as CLabel;
        hasCompleted = achievePanel.GetElementBase("(Label)completed", true) as CLabel;
        hasCompleted.Text = Common.GetText(2300003);
        Common.SetStaticLabel(achievePanel, "(Label)awawd", 2300002);
        // Taken from the button's own object and may be null; SetDragScrollViewEnable checks for
        // that.
        dragScrollView = achieveButton.ElementObj.GetComponent<UIDragScrollView>();
    }

    public void SetItemInfo(AchieveData stAchieve)
    {
        achieveInfo = stAchieve;
        SetAchieveInfo();
    }

    /// <summary>
    /// Picks one of three display states: incomplete (red progress, no button, no completed mark),
    /// complete but unclaimed (green, button shown) and claimed (green, completed mark shown).
    /// Returns without change if the data or its static definition is missing.
    /// </summary>
    public void SetAchieveInfo()
    {
        if (achieveInfo == null)
        {
            return;
        }
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(achieveInfo.AchieveID);
        if (content == null)
        {
            return;
        }
        achieveName.Text = Common.GetText(content.Name);
        achieveContent.Text = Common.GetText(content.Describe);
        achieveReward.Text = content.Award.ToString();
        bool bComplete = false;
        switch ((eAchieveType)content.UnLockCondition)
        {
            // These two types have a fixed target of 1 and count as complete only when Process is
            // exactly 1.
            case eAchieveType.ClearMode:
            case eAchieveType.KillBoss:
                achieveProgress.Text = achieveInfo.Process + " / 1";
                if (achieveInfo.Process == 1)
                {
                    bComplete = true;
                }
                break;
            default:
                // Other types compare against UnLockArg; with Process 7 and UnLockArg 5 the row
                // shows "7 / 5" and counts as complete.
                achieveProgress.Text = achieveInfo.Process + " / " + content.UnLockArg;
                if (achieveInfo.Process >= content.UnLockArg)
                {
                    bComplete = true;
                }
                break;
        }
        if (bComplete)
        {
            if (achieveInfo.IsGetAward)
            {
                achieveButton.SetActive(false);
                // The parent of the completed label is toggled, so its whole container shows or
                // hides with it.
                hasCompleted.ElementObj.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                achieveButton.SetActive(true);
                hasCompleted.ElementObj.transform.parent.gameObject.SetActive(false);
            }
            achieveProgress.SetColor(Color.green);
        }
        else
        {
            achieveButton.SetActive(false);
            hasCompleted.ElementObj.transform.parent.gameObject.SetActive(false);
            achieveProgress.SetColor(Color.red);
        }
    }

    #region 获取奖励

    private void OnAchieveButton(CButton button)
    {
        if (achieveInfo == null)
        {
            return;
        }
        if (achieveInfo.IsGetAward == true)
        {
            return;
        }
        AchieveContent content = HolderManager.m_AchieveHolder.GetStaticInfo(achieveInfo.AchieveID);
        if (content == null)
        {
            return;
        }
        // The flag is set before the diamonds are added, so a repeated click returns early at the
        // IsGetAward check. The object changed here is the same instance held in the mediator's
        // achieveList.
        achieveInfo.IsGetAward = true;
        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(content.Award, true);
        // Redraws the row, which now hides the button and shows the completed mark.
        SetAchieveInfo();
    }

    #endregion

    public Transform GetTransform()
    {
        return achievePanel.ElementObj.transform;
    }

    /// <summary>
    /// Used as the sort key when the scroll view orders rows; a row without a panel sorts as if it
    /// were at the origin.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (achievePanel == null)
        {
            return Vector3.zero;
        }
        return achievePanel.ElementObj.transform.localPosition;
    }

    public void SetDragScrollViewEnable(bool benable)
    {
        if (dragScrollView != null)
        {
            dragScrollView.enabled = benable;
        }
    }
}
/// <summary>
/// Panel controller that owns the achievement rows, their staggered creation and the scroll view
/// that recycles them.
/// </summary>
public class AchieveMediator : ResourceMediator
{
    #region 变量定义

    private CButton btn_back;
    private CDynamicComponent achieveDynamic;
    private CUITexture titleTexture;

    private List<AchieveComponent> achieveComponents = new List<AchieveComponent>();
    private List<AchieveData> achieveList = new List<AchieveData>();

    private AchieveScorllView scrollView;
    private UIPanel mUIPanel;

    /// <summary>
    /// Extra gap subtracted from the spring target in UpdatePanel.
    /// </summary>
    private float m_Spacing = 24f;

    private int currentIndex = 0;
    /// <summary>
    /// Number of row objects that are created and then recycled; OnDelayCreatCallBack ends creation
    /// at MaxShowTargetNum - 1.
    /// </summary>
    public int MaxShowTargetNum = 6;//须与数据中一致
    private int m_maxTargetCount = 0;
    private bool m_bCreatFinished = false;
    private bool m_bCreatCard = false;
    private bool m_bAwollGet = false;
    private float m_delayTime = 0.01f;
    /// <summary>
    /// Handle of the pending delayed-creation callback; 0 means none was registered.
    /// </summary>
    private uint m_targetCreatIndex = 0;

    private int m_maxAchieveCount = 0;
    private int MaxShowNum = 6;//可显示个数固定为6个
    private int m_centerIndex = 0;

    #endregion

    public AchieveMediator() :
        base("panel_ui_achieve", false, true, false, new string[] { "component_achieve" })
    {

    }

    public bool bGetData { get; set; }

    /// <summary>
    /// Tweens the panel into place and springs the scroll view. It relies on scrollView and
    /// achieveDynamic having been assigned in AddEvent.
    /// </summary>
    protected override void UpdatePanel()
    {
        Vector3 position = new Vector3(xPercentage * Screen.width, yPercentage * Screen.height);
        StartTweenAnim(panel.ElementObj, position, Vector3.one, AnimationCurveTool.CurveBaseType.LinerCurve, true,
             new EventDelegate.Callback(OnMoveFinished));
        base.UpdatePanel();

        // Spring target y is |dynamic list y * 2| - 90 - m_Spacing, with strength 50.
        SpringPanel.Begin(scrollView.transform.gameObject, new Vector3(0, Mathf.Abs(achieveDynamic.ElementObj.transform.localPosition.y * 2) - 90f - m_Spacing, 0), 50);
        // Kept disabled while rows are still being created; OnDelayCreatCallBack enables it again.
        scrollView.enabled = false;

        UITool.LoadIconTexture(titleTexture, "title_ration", eResType.Public);



        CreateImageEffect();
        AchieveTab();
    }

    public void CreateImageEffect()
    {
        UnityEngine.Camera cam = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        // Fast blur on the orthographic UI camera; OnCloseFinished closes it with
        // CloseEffect(FastBlur).
        SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(cam, 1, 3.0f,0.25f), 8);

    }
    /// <summary>
    /// Tween end callback: unlocks NGUI input. Close also calls it, so input is unlocked even if
    /// the tween never finishes.
    /// </summary>
    private void OnMoveFinished()
    {
        SingletonObject<UIManager>.GetInst().IsLockNGUIEvent(false);
    }
    protected override void AddEvent()
    {
        base.AddEvent();

        btn_back = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnCloseButton, 0u, false, false);
        achieveDynamic = panel.GetElementBase("(DynamicComponent)achievelist", true) as CDynamicComponent;

        titleTexture = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;

        // The clip height comes from the full-screen scale of the root's AnchorCamera, converted
        // into the panel parent's local space; it stays 0 without that component.
        GameObject rootObj = panel.GetUIPanel.root.gameObject;
        float height = 0f;
        AnchorCamera ac = rootObj.transform.Find("UICamera").GetComponent<AnchorCamera>();
        if (ac != null)
        {
            Vector3 localScale = ac.GetFullScreenScale();
            localScale = ac.WorldScaleToLoaclScale(panel.GetUIPanel.transform.parent, localScale);
            height = localScale.y;
        }

        scrollView = achieveDynamic.ElementObj.transform.parent.GetComponent<AchieveScorllView>();
        // The scroll view is configured only when it is first added, so later opens reuse the
        // existing setup.
        if (scrollView == null)
        {
            scrollView = achieveDynamic.ElementObj.transform.parent.gameObject.AddComponent<AchieveScorllView>();
            scrollView.movement = UIScrollView.Movement.Vertical;
            scrollView.disableDragIfFits = true;
            scrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
            scrollView.DynamicComponent = achieveDynamic.ElementObj.transform;

            mUIPanel = scrollView.transform.GetComponent<UIPanel>();
            // With a height of 720 the clip region is 630 tall and the grid sits at y -270, just
            // under the top of the clip area.
            mUIPanel.baseClipRegion = new Vector4(0, 0, 3000, height - 90f);
            mUIPanel.clipOffset = new Vector2(0, -44);
            mUIPanel.clipSoftness = new Vector2(4, 10);
            achieveDynamic.CDynamicUIGrid.transform.localPosition = new Vector3(0, -height / 2 + 90f, 0);
        }

        // An optional full-area drag surface that forwards drags to the same scroll view.
        Transform dragTrans = panel.ElementObj.transform.Find("center/dragtouch");
        if (dragTrans != null)
        {
            UIDragScrollView dragScroll = dragTrans.GetComponent<UIDragScrollView>();
            if (dragScroll != null)
            {
                dragScroll.scrollView = scrollView;
            }
        }
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();
        Common.SetStaticLabel(panel, "(Label)title", 2300001);
    }

    /// <summary>
    /// Builds achieveList in dictionary order, one entry per static definition. A definition with
    /// no matching saved entry gets a new AchieveData with Process 0 and the award not claimed.
    /// </summary>
    private void AchieveTab()
    {
        //在保存的数据中找
        Dictionary<int, AchieveContent> achieveDict = HolderManager.m_AchieveHolder.GetDict();
        m_maxAchieveCount = achieveDict.Count;
        List<AchieveData> achieveData = SingletonObject<AvatarDataManager>.GetInst().ForverData.AchieveList;
        achieveList.Clear();

        foreach (KeyValuePair<int, AchieveContent> kvp in achieveDict)
        {
            bool bFind = false;
            foreach (AchieveData achieve in achieveData)
            {
                if (achieve.AchieveID == kvp.Key)
                {
                    bFind = true;
                    achieveList.Add(achieve);
                    break;
                }
            }
            if (bFind == false)
            {
                AchieveData temp = new AchieveData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Achieve));
                temp.AchieveID = kvp.Key;
                temp.Process = 0;
                temp.IsGetAward = false;
                achieveList.Add(temp);
            }
        }
        // With m_centerIndex set to 0 here and MaxShowNum at 6, the else branch applies, so
        // startQuestIndex is 0 and the window covers indices 0 to 5.
        m_centerIndex = 0;
        int startQuestIndex = 0;//开始数字
        if (m_centerIndex >= MaxShowNum - 1)
        {
            int restNum = m_maxAchieveCount - 1 - m_centerIndex;
            if (restNum >= 3)
            {
                startQuestIndex = m_centerIndex - (MaxShowNum - (3) - 1);
            }
            else if (restNum >= 2)
            {
                startQuestIndex = m_centerIndex - (MaxShowNum - (2) - 1);
            }
            else if (restNum >= 1)
            {
                startQuestIndex = m_centerIndex - (MaxShowNum - (1) - 1);
            }
            else
            {
                startQuestIndex = m_centerIndex - MaxShowNum + 1;
            }
        }
        else
        {
            startQuestIndex = 0;
        }
        //计算数组显示
        List<int> showIndexList = new List<int>();
        int endQuestIndex = startQuestIndex + MaxShowNum;
        for (int i = startQuestIndex; i < endQuestIndex; i++)
        {
            showIndexList.Add(i);
        }
        currentIndex = startQuestIndex;
        // With more than MaxShowNum achievements the count is capped to the window end, which is 6
        // here.
        if (m_maxAchieveCount > MaxShowNum)
        {
           m_maxAchieveCount = endQuestIndex;
        }

        // Starts row creation on the next Update.
        m_bCreatCard = true;
    }

    /// <summary>
    /// Puts the creation state back to its starting values so the next open builds rows from index
    /// 0 again.
    /// </summary>
    public void ReSetDelayCreate()
    {
        m_bCreatCard = false;
        currentIndex = 0;
        m_maxTargetCount = 0;
        m_maxAchieveCount = 0;
        m_bAwollGet = false;
        SetDragScrollViewEnable(m_bAwollGet);
    }

    public void SetDragScrollViewEnable(bool benable)
    {
        if (achieveComponents != null)
        {
            for (int i = 0,imax = achieveComponents.Count; i < imax; i++)
            {
                achieveComponents[i].SetDragScrollViewEnable(benable);
            }
        }
    }
    /// <summary>
    /// Each pass with m_bCreatCard set builds at most one row and clears the flag, so the next row
    /// waits for the delayed callback to set it again.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (m_bCreatCard)
        {
            m_bCreatCard = false;
            AchieveComponent temp = null;
            // Rows are created only for indices below both MaxShowTargetNum and the data count.
            // The callback is still scheduled when no row is made, so the index keeps advancing
            // through empty slots.
            if (currentIndex < MaxShowTargetNum)
            {
                if (currentIndex < achieveList.Count)
                {
                    temp = new AchieveComponent(this, panel, achieveList[currentIndex]);
                    temp.SetAchieveInfo();//这里已经赋值，外面不用赋值
                    achieveComponents.Add(temp);
                }
            }
            if (temp != null)
            {
                // Rows are stacked 145 units apart, matching mItemWidth in the scroll view; index
                // 3 goes to y -435.
                temp.GetTransform().localPosition = new Vector3(0, currentIndex * -145, 0);
            }
            // Any earlier pending callback is removed first, so only one delayed creation is ever
            // outstanding.
            if (m_targetCreatIndex != 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
            }
            m_targetCreatIndex = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(m_delayTime, OnDelayCreatCallBack);
        }
    }

    /// <summary>
    /// Either advances to the next index and requests another row, or, at the last index (5 with
    /// the default of 6), finishes. Finishing enables the scroll view and row dragging and passes
    /// the rows and full data list to Init.
    /// </summary>
    private void OnDelayCreatCallBack(params object[] args)
    {
        if (currentIndex == MaxShowTargetNum - 1)
        {
            if (m_targetCreatIndex != 0)
            {
                SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
            }
            m_bCreatFinished = true;
            scrollView.enabled = true;
            m_bAwollGet = true;
            SetDragScrollViewEnable(m_bAwollGet);
            scrollView.Init(achieveComponents, achieveList);
        }
        else
        {
            currentIndex += 1;
            m_bCreatCard = true;
        }
        // Repositions the grid after each step so new rows are laid out immediately.
        achieveDynamic.RepositionNow(true);
    }
    public override void Close(CButton source = null)
    {
        OnCloseFinished();
    }

    /// <summary>
    /// Teardown order: unlock input, cancel pending creation, remove the blur, destroy the row
    /// panels, then close and reset creation state.
    /// </summary>
    private void OnCloseFinished()
    {
        OnMoveFinished();
        if (m_targetCreatIndex != 0)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_targetCreatIndex);
        }
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
        achieveDynamic.ClearItem();
        achieveComponents.Clear();//在clearItem中会删除其中的cpanel,所以clear时不用截取
        base.Close(null);
        ReSetDelayCreate();
        bGetData = false;
    }

    public CDynamicComponent AchieveDynamic
    {
        get
        {
            return achieveDynamic;
        }
    }

    /// <summary>
    /// Gives the sprite's particle object a render-queue component, placed one depth above the
    /// sprite.
    /// </summary>
    private void onCreatFinish(params object[] args)
    {
        CSprite label = args[0] as CSprite;
        if (label != null)
        {
            if (label.EffectObj != null && label.EffectObj.EffectObj != null)
            {
                UIParticleRenderQuquq p = label.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
                if (p == null)
                {
                p = label.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
                }
                p.Depth = label.Depth + 1;
            }
        }
    }

    #region 按钮回调方法

    private void OnCloseButton(CButton button)
    {
        if (button == null) return;
        Close();
        // Flips the finished flag and returns to the home screen.
        m_bCreatFinished = !m_bCreatFinished;
        SingletonObject<HomeMainMediator>.GetInst().Open();
    }

    #endregion
}
/// <summary>
/// Vertical scroll view that shows a long list with a fixed set of row objects by repositioning
/// rows and rebinding their data as they leave the clip area.
/// </summary>
[ExecuteInEditMode, RequireComponent(typeof(UIPanel))]
public class AchieveScorllView : UIScrollView//为什么用单独的滑动条，因为打开速度有点慢，直接利用统一加载还是卡顿
{
    public delegate void MovePanelCallBack();

    public int mItemWidth = 145;
    private float offsetY = 0;
    private int dataCount = 0;
    private int targetCount = 0;
    private float positionY = 0;
    private float localY = 0;

    private List<AchieveComponent> childList;
    private List<AchieveData> dataList;
    private List<AchieveComponent> moveList = new List<AchieveComponent>();

    public UnityEngine.Transform DynamicComponent = null;

    private UIPanel mUiPanel = null;
    public Transform mTrans = null;
    private float startScrollValue = 0;
    private float endScollValue = 0;

    public int itemCount = 6;

    public MovePanelCallBack mMovePanelCallBack = null;

    /// <summary>
    /// Must be called before rows can be recycled; until then childList is null and MoveRelative
    /// only scrolls.
    /// </summary>
    public void Init(List<AchieveComponent> component, List<AchieveData> achieve)
    {
        itemCount = 6;
        dataCount = achieve.Count;
        // This is the mediator's own list, so the sort in MoveRelative also reorders it.
        childList = component;
        dataList = achieve;
        mTrans = transform;

        // itemCount becomes the larger of 6 and the data count.
        itemCount = dataCount < itemCount ? itemCount : dataCount;
        // Recycle threshold of 145 * 7 / 2 = 507.5 units from the scroll centre, in either
        // direction.
        offsetY = mItemWidth * 7 / 2f;
        startScrollValue = 4;
    }

    public override void MoveRelative(Vector3 relative)
    {
        // Each drag step is limited to 50 units either way, so one step cannot skip past the rows
        // being recycled.
        relative.y = Mathf.Clamp(relative.y, -50, 50);
        base.MoveRelative(relative);
        if (childList == null || childList.Count == 0)
        {
            return;
        }
        // Sorted by local y, descending, so index 0 is the top row and the last index is the
        // bottom row.
        childList.Sort((a, b) =>
        {
            Vector3 ba = b.GetPosition();
            return ba.y.CompareTo(a.GetPosition().y);
        });
        moveList.Clear();
        // Content moved up: rows that have passed above the threshold are moved below the bottom
        // row and given the next data entries.
        if (relative.y > 0)
        {
            Transform t = childList[childList.Count - 1].GetTransform();
            positionY = t.localPosition.y;
            positionY = Mathf.Abs(positionY);

            // Data index shown by the bottom row; at y -725 this is 5.
            int curIdx = (int)(positionY / mItemWidth);
            if (curIdx < dataCount - 1)
            {
                for (int i = 0, imax = childList.Count; i < imax; i++)
                {
                    t = childList[i].GetTransform();
                    // Adds the row, scroll view and grid offsets to get the row's position
                    // relative to the scroll centre. Collection stops at the first row still below
                    // the threshold.
                    localY = t.localPosition.y + transform.localPosition.y + DynamicComponent.localPosition.y;
                    if (localY < offsetY)
                    {
                        break;
                    }
                    moveList.Add(childList[i]);
                }
            }
            for (int i = 0, imax = moveList.Count; i < imax; i++)
            {
                if (curIdx >= dataCount - 1)
                {
                    break;
                }
                curIdx += 1;
                // With the bottom row at -725, the first moved row goes to -870 and shows data
                // index 6; moving stops once the last data entry is shown.
                moveList[i].GetTransform().localPosition = new Vector3(0, -(mItemWidth * (i + 1) + positionY), 0);
                moveList[i].SetItemInfo(dataList[curIdx]);
            }
        }
        else if (relative.y < 0)
        {
            // Content moved down: the mirror case, taking rows from the bottom and placing them
            // above the top row.
            Transform t = childList[0].GetTransform();
            positionY = t.localPosition.y;
            positionY = Mathf.Abs(positionY);

            // Data index shown by the top row; moving stops before index 0 is passed.
            int curIdx = (int)(positionY / mItemWidth);
            if (curIdx > 0)
            {
                for (int i = childList.Count - 1; i >= 0; i--)
                {
                    t = childList[i].GetTransform();
                    localY = t.localPosition.y + transform.localPosition.y + DynamicComponent.localPosition.y;
                    if (localY > -offsetY)
                    {
                        break;
                    }
                    moveList.Add(childList[i]);
                }
            }
            for (int i = 0, imax = moveList.Count; i < imax; i++)
            {
                if (curIdx <= 0)
                {
                    break;
                }
                curIdx -= 1;
                // With the top row at -870 (index 6), the first moved row goes to -725 and shows
                // index 5. No rows are recycled when relative.y is 0.
                moveList[i].GetTransform().localPosition = new Vector3(0, -(positionY - mItemWidth * (i + 1)), 0);
                moveList[i].SetItemInfo(dataList[curIdx]);
            }
        }

        // Called after every drag step, whether or not any rows were recycled.
        if (mMovePanelCallBack != null)
        {
            mMovePanelCallBack();
        }
    }
}
