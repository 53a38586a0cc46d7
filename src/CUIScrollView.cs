/*
 * Shows a long list with a small fixed set of item views. After every drag or spring step, items
 * that have slid past one edge of the panel move to the other end of the row and get a new data
 * index through InitData. Items sit at multiples of the item interval from zero, so an item's
 * index is its distance from the origin divided by that interval. Near the end of the data it can
 * ask for the next page. In horizontal 3D mode it also tilts items, pushes them back and sets
 * panel depth so the item nearest the centre draws on top.
 */
using System.Collections.Generic;
using UnityEngine;

public class CUIScrollView : UIScrollView
{
    public OnMoveCallBack mOnMoveCallback = null;
    public OnMoveNextPage mOnMoveNextPage = null;
    private List<CBaseComponent> mCurrentComList = new List<CBaseComponent>();

    private int mItemIntervalValue = 0;//offset
    /// <summary>
    /// Half the visible panel length plus half an item interval. An item whose panel-space position
    /// lies beyond this, on the side it is leaving, is off screen and can be reused.
    /// </summary>
    private float mOffSetValue = 0f;//offset
    private int mTotalCount = 0;//total number
    private float mTempPosition = 0;
    private float mBorderValue = 0f;
    private Transform DynamicComponentTran = null;//Transform
    private List<CBaseComponent> mTempComList = new List<CBaseComponent>();
    private UIPanel mUIPanel = null;
    private Vector4 mPanelFinalClipRegion;
    private bool bNeedReqNextPage = false;//need to request data again
    private int mPrePageNumber = 0;//number each reque 
    /// <summary>
    /// Maps a page number to whether its request is still pending. False means the page was already
    /// asked for, so each page is requested at most once per Init.
    /// </summary>
    private Dictionary<int, bool> bHasRequestDic = new Dictionary<int, bool>();//whether has request
    private bool bIsRankModel = false;//if is rank model
    private int mUIPanelDepth = 1;//uipanel depth
    private int mCurrentMyRank = 0;
    /// <summary>
    /// The last drag delta along the active axis. Its sign picks which edge gets recycled, and it
    /// keeps its value between calls.
    /// </summary>
    private float xPos = 0;//is move right or left
    private float yPos = 0;//is up or down

    /// <summary>
    /// Must run before any scrolling. The components are the pooled item views, already laid out at
    /// multiples of itemIntervalValue, and totalNumber is how many data entries exist. prepagenum
    /// must be non-zero when needrequest is true, because it is used as a divisor. Calling Init
    /// again replaces the pool and forgets which pages were requested.
    /// </summary>
    public void Init<T>(List<T> components, int maxShowNum, int totalNumber, int itemIntervalValue, Transform dyTransorm, Movement moveMent = Movement.Horizontal, bool needrequest = false, int prepagenum = 0, bool isrank = false, int myrank = 0, bool bshow3d = false) where T : CBaseComponent
    {
        mCurrentComList.Clear();
        for (int i = 0; i < components.Count; i++)
        {
            if (components[i] is CBaseComponent)
            {
                mCurrentComList.Add((CBaseComponent)components[i]);
            }
        }
        mItemIntervalValue = itemIntervalValue;
        DynamicComponentTran = dyTransorm;
        mTotalCount = totalNumber;
        movement = moveMent;

        // The panel's clip region is read only here. It gives the centre in x and y and the size
        // in z and w, so a panel resize is not seen until Init runs again.
        mUIPanel = mUIPanel ?? gameObject.GetComponent<UIPanel>();
        mPanelFinalClipRegion = mUIPanel.finalClipRegion;
        // In 3D mode, item panel depths are counted from ten above the scroll view's own panel.
        mUIPanelDepth = mUIPanel.depth + 10;

        if (movement == Movement.Vertical)
        {
            // Example: a clip height of 600 and an interval of 100 give 350.
            mOffSetValue = mPanelFinalClipRegion.w / 2 + mItemIntervalValue / 2f;
        }
        else if (moveMent == Movement.Horizontal)
        {
            mOffSetValue = mPanelFinalClipRegion.z / 2 + mItemIntervalValue / 2f;
        }

        bNeedReqNextPage = needrequest;
        mPrePageNumber = prepagenum;
        bIsRankModel = isrank;
        mCurrentMyRank = myrank;
        bHasRequestDic.Clear();

        bShow3DStyle = bshow3d;

        momentumAmount = 35f;
    }

    /// <summary>
    /// NGUI moves the content first and then items are recycled, so recycling sees the new
    /// position. Drags and spring-back both pass through here.
    /// </summary>
    public override void MoveRelative(Vector3 relative)
    {
        base.MoveRelative(relative);
        CheckScrollView(relative);
    }

    public override void AdjustSpring(Vector3 relative)
    {
        base.AdjustSpring(relative);
        CheckScrollView(relative);
    }

    private void CheckScrollView(Vector3 relative)
    {
        if (mCurrentComList == null || mCurrentComList.Count == 0)
        {
            return;
        }
        // Sorting on every call puts the leading item at index 0 and the furthest item last,
        // whatever order earlier recycling left them in.
        if (movement == Movement.Horizontal)
        {
            xPos = relative.x;
            mCurrentComList.Sort((CBaseComponent a, CBaseComponent b) => a.LocalPosition.x.CompareTo(b.LocalPosition.x));
        }
        else if (movement == Movement.Vertical)
        {
            yPos = relative.y;
            mCurrentComList.Sort((CBaseComponent a, CBaseComponent b) => b.LocalPosition.y.CompareTo(a.LocalPosition.y));
        }

        mTempComList.Clear();

        // When content moves toward the start (up or left), the far end comes into view, so items
        // that left the leading edge are moved past the last item. The else branch does the mirror
        // case.
        if ((yPos > 0 && movement == Movement.Vertical) || (xPos < 0 && movement == Movement.Horizontal))
        {
            Transform tempTransorm = mCurrentComList[mCurrentComList.Count - 1].ComTransform;
            if (movement == Movement.Horizontal)
            {
                mTempPosition = tempTransorm.localPosition.x;
            }
            else if (movement == Movement.Vertical)
            {
                mTempPosition = tempTransorm.localPosition.y;
            }
            mTempPosition = Mathf.Abs(mTempPosition);
            // Example: with an interval of 100 and the last item at x 700, the index is 7.
            int minIndex = (int)(mTempPosition / mItemIntervalValue);

            // Nothing is recycled once the last item already shows the final entry.
            if (minIndex <= mTotalCount - 1)
            {
                for (int i = 0; i < mCurrentComList.Count; i++)
                {
                    tempTransorm = mCurrentComList[i].ComTransform;
                    if (movement == Movement.Horizontal)
                    {
                        // Panel-space position is the item offset plus the scroll view offset, the
                        // container offset and the clip centre. The first item still within reach
                        // of the leading edge ends the scan, because every later item in sorted
                        // order lies further inside.
                        mBorderValue = tempTransorm.localPosition.x + transform.localPosition.x + DynamicComponentTran.localPosition.x + Mathf.Abs(mPanelFinalClipRegion.x);
                        if (mBorderValue > -mOffSetValue)
                        {
                            break;
                        }
                    }
                    else if (movement == Movement.Vertical)
                    {
                        mBorderValue = tempTransorm.localPosition.y + transform.localPosition.y + DynamicComponentTran.localPosition.y + Mathf.Abs(mPanelFinalClipRegion.y);
                        if (mBorderValue < mOffSetValue)
                        {
                            break;
                        }
                    }

                    //request data
                    if (bNeedReqNextPage
                        && minIndex % mPrePageNumber == mPrePageNumber - 1
                        && mOnMoveNextPage != null
                        && minIndex == mTotalCount - 1)
                    {
                        // The page number follows from how many entries are loaded. Example: with
                        // 20 per page and a total of 20, minIndex 19 is the last slot of page 1
                        // and of the data, so page 2 is requested.
                        int mNextPageIndex = mTotalCount / mPrePageNumber;
                        mNextPageIndex = mNextPageIndex + 1;
                        // The first visit stores true and the next check flips it to false while
                        // calling back. Later passes find false and skip the request.
                        if (bHasRequestDic.ContainsKey(mNextPageIndex) == false)
                        {
                            bHasRequestDic.Add(mNextPageIndex, true);
                        }
                        if (bHasRequestDic.ContainsKey(mNextPageIndex) && bHasRequestDic[mNextPageIndex] == true)
                        {
                            bHasRequestDic[mNextPageIndex] = false;
                            mOnMoveNextPage(mNextPageIndex);
                        }
                    }
                    // In rank mode, items are collected only while the last shown index is below
                    // 1000.
                    if (bIsRankModel)
                    {
                        //if is rank model,show 1000 people
                        if (minIndex < 1000)
                        {
                            mTempComList.Add(mCurrentComList[i]);
                        }
                    }
                    else
                    {
                        mTempComList.Add(mCurrentComList[i]);
                    }
                }
            }

            for (int i = 0; i < mTempComList.Count; i++)
            {
                // Stops at the final entry. Any collected items left over keep their old place and
                // data.
                if (minIndex >= mTotalCount - 1)
                {
                    break;
                }
                minIndex = minIndex + 1;
                if (movement == Movement.Horizontal)
                {
                    // Continuing the example, two recycled items go to 800 and 900 with indices 8
                    // and 9.
                    mTempComList[i].LocalPosition = new Vector3(mItemIntervalValue * (i + 1) + mTempPosition, 0, 0);
                }
                else if (movement == Movement.Vertical)
                {
                    // Vertical rows grow downward, so y is negated.
                    mTempComList[i].LocalPosition = new Vector3(0, -(mItemIntervalValue * (i + 1) + mTempPosition), 0);
                }
                mTempComList[i].InitData(minIndex);
            }
        }
        else if ((yPos < 0 && movement == Movement.Vertical) || (xPos > 0 && movement == Movement.Horizontal))
        {
            // Backward case: the first item gives the lowest index shown, and items are scanned
            // from the trailing end.
            Transform tempTransorm = mCurrentComList[0].ComTransform;
            if (movement == Movement.Horizontal)
            {
                mTempPosition = tempTransorm.localPosition.x;
            }
            else if (movement == Movement.Vertical)
            {
                mTempPosition = tempTransorm.localPosition.y;
            }
            mTempPosition = Mathf.Abs(mTempPosition);
            int minIndex = (int)(mTempPosition / mItemIntervalValue);

            // If the first item already shows index 0, the start of the data is visible and
            // nothing is recycled.
            if (minIndex > 0)
            {
                for (int i = mCurrentComList.Count - 1; i >= 0; i--)
                {
                    tempTransorm = mCurrentComList[i].ComTransform;
                    if (movement == Movement.Horizontal)
                    {
                        mBorderValue = tempTransorm.localPosition.x + transform.localPosition.x + DynamicComponentTran.localPosition.x + Mathf.Abs(mPanelFinalClipRegion.x);
                        if (mBorderValue < mOffSetValue)
                        {
                            break;
                        }
                    }
                    else if (movement == Movement.Vertical)
                    {
                        mBorderValue = tempTransorm.localPosition.y + transform.localPosition.y + DynamicComponentTran.localPosition.y + Mathf.Abs(mPanelFinalClipRegion.y);
                        if (mBorderValue > -mOffSetValue)
                        {
                            break;
                        }
                    }

                    mTempComList.Add(mCurrentComList[i]);
                }
            }
            for (int i = 0; i < mTempComList.Count; i++)
            {
                if (minIndex <= 0)
                {
                    break;
                }
                minIndex = minIndex - 1;
                if (movement == Movement.Horizontal)
                {
                    // Example: with the first item at 300 (index 3), recycled items go to 200 and
                    // 100 with indices 2 and 1.
                    mTempComList[i].LocalPosition = new Vector3((mTempPosition - mItemIntervalValue * (i + 1)), 0, 0);
                }
                else if (movement == Movement.Vertical)
                {
                    mTempComList[i].LocalPosition = new Vector3(0, -(mTempPosition - mItemIntervalValue * (i + 1)), 0);
                }

                mTempComList[i].InitData(minIndex);
            }
        }
        if (movement == Movement.Horizontal && bShow3DStyle == true)
        {
            //center 
            mCurrentComList.Sort((CBaseComponent a, CBaseComponent b) => a.LocalPosition.x.CompareTo(b.LocalPosition.x));
            // minDis is overwritten on every pass, so each item is compared with its left
            // neighbour. Depth climbs while items get closer to the centre and falls after it, so
            // the nearest item ends up highest. Example: distances 200, 0, 200 starting from depth
            // D give D+1, D+2, D+1.
            float minDis = float.MaxValue;
            float curDis = 0;
            Transform centerTran = null;
            int depu = mUIPanelDepth;
            for (int i = 0, length = mCurrentComList.Count; i < length; i++)
            {
                mTempUIPanel = mCurrentComList[i].UiPanel;
                if (mTempUIPanel == null)
                {
                    continue;
                }
                // Distance from the panel centre, combining the item's offset with the scroll
                // view's own offset.
                curDis = Mathf.Abs(mCurrentComList[i].LocalPosition.x + mTrans.localPosition.x);
                //z
                mCurrentComList[i].LocalPosition = new Vector3(mCurrentComList[i].LocalPosition.x, mCurrentComList[i].LocalPosition.y, (curDis / 165f) * 300f);
                //rotation(y)
                float ry = Mathf.Clamp(30 * (curDis / mItemIntervalValue), 0, 30);
                // z grows with distance, so 165 units off centre gives z 300. The y tilt reaches
                // its 30-degree limit one interval from centre.
                mCurrentComList[i].EulerAngles = new Vector3(0, -ry, 0);

                if (curDis < minDis)
                {
                    mTempUIPanel.depth = ++depu;
                    minDis = curDis;
                    // Keeps the last item that was closer than its left neighbour, which in a
                    // sorted row is the one nearest the centre.
                    centerTran = mCurrentComList[i].ComTransform;
                }
                else
                {
                    mTempUIPanel.depth = --depu;
                    minDis = curDis;
                }
            }

            // Both branches leave mCenterTranform equal to centerTran, which is null when no item
            // has a UiPanel.
            if (mCenterTranform == null)
            {
                mCenterTranform = centerTran;
            }
            else if (mCenterTranform != centerTran)
            {
                mCenterTranform = centerTran;
            }
        }
        // Runs after every move, whether or not any items were recycled.
        if (mOnMoveCallback != null)
        {
            mOnMoveCallback();
        }
    }

    public delegate void OnMoveCallBack();
    public delegate void OnMoveNextPage(int pageindex);

    /// <summary>
    /// Call this after a requested page arrives. Forward recycling can then fill entries past the
    /// old total, and the next page number moves on.
    /// </summary>
    public void RefreshTotalNumber(int newtotalcount)
    {
        mTotalCount = newtotalcount;
    }

    /// <summary>
    /// Moves the content to the given local position. It calls the base MoveRelative, so this move
    /// does no recycling or 3D update, and the centre stays cleared until the next move recomputes
    /// it.
    /// </summary>
    public void CenterOnFirst(Vector3 relative)
    {
        mCenterTranform = null;
        base.MoveRelative(relative - transform.localPosition);
    }

    public Movement moveMent
    {
        get
        {
            return movement;
        }
        set
        {
            movement = value;
        }
    }

    /// <summary>
    /// Returns false when either transform is null, so no item counts as centred before a 3D pass
    /// has run.
    /// </summary>
    public bool isCenter(Transform mTf)
    {
        if (mTf == null || mCenterTranform == null)
        {
            return false;
        }
        return mTf == mCenterTranform;
    }

    public Transform centerObj
    {
        get
        {
            return this.mCenterTranform;
        }
        set
        {
            mCenterTranform = value;
        }
    }

    //3d
    public Transform mCenterTranform = null;
    /// <summary>
    /// Set by Init, and used only for horizontal lists.
    /// </summary>
    private bool bShow3DStyle = false;
    /// <summary>
    /// Scratch reference reused for each item during the 3D pass.
    /// </summary>
    private UIPanel mTempUIPanel = null;
}
