/*
 * Keeps a fixed set of row objects on screen while scrolling through many data rows, reusing rows
 * that leave the visible area. Init receives the row components and the row data, then derives the
 * clip offset and scroll range that drive the scroll bar. Each drag goes through MoveRelative,
 * which moves the panel and sorts the rows by height. It then moves rows that passed beyond the
 * clip edge to the opposite end and rebinds them through ItemComponent.SetItemInfo to the next or
 * previous data row. RemoveItem, ReplaceItem and AddItem edit the grid of four-slot data rows in
 * place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UIPanel))]
public class PackScrollView : UIScrollView 
{
    /// <summary>
    /// Row pitch used both for placing rows and for index math. With the default 118, a row at y
    /// -354 maps to data row 3.
    /// </summary>
    public int mItemWidth = 118;//每行的item高度

    /// <summary>
    /// Half the clip height plus one row; a row farther than this from the panel's origin is
    /// reused.
    /// </summary>
    private float offsetY;              //裁剪区域的宽度

    private List<ItemComponent> childList = new List<ItemComponent>();              //每个脚本都累加到这个里面来

    private List<List<ItemData>> dataList = new List<List<ItemData>>();
    private int dataCount;                                                            

    /// <summary>
    /// Never below 5: Init and AddItem set it to the larger of 5 and the data row count.
    /// </summary>
    public int itemCount = 5;                                                       //可见的item个数
    private float positionY;

    private float localY;

    private UIPanel mUiPanel;

    public Transform DynamicComponent;
    public Transform mTrans;

    /// <summary>
    /// startScrollValue and endScollValue set the scroll bar's range, and currentScrollValue holds
    /// the panel y last used for the bar.
    /// </summary>
    private float startScrollValue;
    private float endScollValue ;
    private float currentScrollValue;
    private List<ItemComponent> moveList = new List<ItemComponent>();

    public UIScrollBar scrollBar;

    public void Init(List<ItemComponent> component, List<List<ItemData>> partner)
    {
        itemCount = 5;
        dataCount = partner.Count;

        childList = component;
        dataList = partner;

        mTrans = transform;

        itemCount = dataCount < itemCount ? itemCount : dataCount;

        UIPanel p;
        if (null == mUiPanel)
        {
            p = mUiPanel = gameObject.GetComponent<UIPanel>();
        }
        else
        {
            p = mUiPanel;
        }
        // finalClipRegion holds centre x, centre y, width and height, so w is the visible height.
        Vector4 clipRange = p.finalClipRegion;
        offsetY = clipRange.w * 0.5f + mItemWidth;
        startScrollValue = 4;
        // The scroll range is content height minus visible height. Ten rows of 118 in a 472-high
        // clip give 1180 - 472 = 708, so the bar starts at 4 / 708.
        endScollValue = itemCount * mItemWidth - clipRange.w;
 
        BarValue = startScrollValue / endScollValue;
        // Bar size is the visible share of the content, capped at 0.9 by the BarSize setter.
        BarSize = (clipRange.w - clipRange.y) /(itemCount * mItemWidth);
    }

    /// <summary>
    /// Clears the first slot whose gameDataStr matches, leaving a null gap. Rows are not shifted,
    /// and no visible row is rebound here.
    /// </summary>
    public void RemoveItem(ItemData itemData)
    {
        bool find = false;
        for (int i = 0; i < dataList.Count && find == false; ++i)
        {
            for (int j = 0; j < dataList[i].Count; ++j)
            {
                if (dataList[i][j] != null)
                {
                    if (dataList[i][j].gameDataStr == itemData.gameDataStr)
                    {
                        dataList[i][j] = null;
                        find = true;
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Same search as RemoveItem, but stores replaceData in the matching slot. A null itemData does
    /// nothing.
    /// </summary>
    public void ReplaceItem(ItemData itemData, ItemData replaceData)
    {
        if (itemData == null)
        {
            return;
        }
        bool find = false;
        for (int i = 0; i < dataList.Count && find == false; ++i)
        {
            for (int j = 0; j < dataList[i].Count; ++j)
            {
                if (dataList[i][j] != null)
                {
                    if (dataList[i][j].gameDataStr == itemData.gameDataStr)
                    {
                        dataList[i][j] = replaceData;
                        find = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reports where data ends up through row and vertial. That is its existing slot if the same
    /// reference is already stored, otherwise the first slot that is null or has an empty
    /// gameDataStr, otherwise column 0 of a new row.
    /// </summary>
    public void AddItem(ItemData data, ref int row, ref int vertial)
    {
        bool find = false;
        for (int i = 0; i < dataList.Count; ++i)
        {
            for (int j = 0; j < dataList[i].Count; ++j)
            {
                if (dataList[i][j] == data)
                {
                    find = true;
                    row = i;
                    vertial = j;
                    break;
                }
            }
        }
        if (!find)
        {
            for (int i = 0; i < dataList.Count; ++i)
            {
                if (find)
                {
                    break;
                }
                for (int j = 0; j < dataList[i].Count; ++j)
                {
                    if (dataList[i][j] == null || string.IsNullOrEmpty(dataList[i][j].gameDataStr))
                    {
                        dataList[i][j] = data;
                        row = i;
                        vertial = j;
                        find = true;
                        break;
                    }
                }
            }
        }
        //若是开辟新的行
        if (!find)
        {
            row = dataList.Count;
            vertial = 0;
            List<ItemData> newList = new List<ItemData>();
            newList.Add(data);
            // The other three columns get placeholder entries with an empty gameDataStr. Later
            // AddItem calls treat these as free slots, and they keep the row at the four entries
            // SetItemInfo reads.
            newList.Add(new ItemData(string.Empty));
            newList.Add(new ItemData(string.Empty));
            newList.Add(new ItemData(string.Empty));
            dataList.Add(newList); 
        }

        itemCount = 5;
        dataCount = dataList.Count;
        mTrans = transform;

        itemCount = dataCount < itemCount ? itemCount : dataCount;
    }

    public override void MoveRelative(Vector3 relative)
    {
        if (childList.Count <= 0)
        {
            return;
        }
        // Each drag step is limited to 50 units in y.
        relative.y = Mathf.Clamp(relative.y, -50, 50);
        if (relative.y > 150) relative.y = 150;
        if (relative.y < -150) relative.y = -150;

        base.MoveRelative(relative);
        
        BarAlpha = 1;
        

        // Sorting by y, highest first, puts the top row at index 0 and the bottom row last; the
        // two branches below rely on this order.
        childList.Sort((ItemComponent a, ItemComponent b) =>
        {
            Vector3 at = a.GetPosition();
            return b.GetPosition().y.CompareTo(at.y);
        });
        moveList.Clear();

        // 向上拖动
        if (relative.y > 0)
        {
            // Dragging up: the bottom row's depth gives the data index it shows, for example y
            // -590 gives 590 / 118 = 5.
            int arrayIndex = childList.Count - 1;

            if (arrayIndex > (childList.Count - 1)) 
            {
                arrayIndex = childList.Count - 1;
            }
            if (arrayIndex < 0)
            {
                arrayIndex = 0;
            }
            Transform trans = childList[arrayIndex].GetTransform();
            
            positionY = trans.localPosition.y;

            positionY = Mathf.Abs(positionY);

            int currentIndex = (int)(positionY / mItemWidth);

            if (currentIndex < dataCount-1)
            { 
                for (int i = 0, imax = childList.Count; i < imax; i++)
                {
                    trans = childList[i].GetTransform();
                    // Row y in the scroll view's parent space is the row's position plus the panel
                    // and container offsets. Top rows at or above offsetY have left the clip and
                    // are collected until the first row still in range.
                    localY = trans.localPosition.y + transform.localPosition.y + DynamicComponent.localPosition.y;
                    if (localY < offsetY) break;
                    
                    //上面超出范围的就增加到list中保存起来,用于更新内容
                    moveList.Add(childList[i]);
                }
            }
            for (int i = 0, imax = moveList.Count; i < imax; i++)
            {
                if (currentIndex >= (dataCount - 1)) break;

                currentIndex++;
                if (currentIndex < 0)
                {
                    continue;
                }
                if (currentIndex >= dataList.Count)
                {
                    continue;
                }
                // The i-th collected row goes below the bottom row and shows the next data row.
                // With positionY 590, the first goes to -708 and shows row 6, and the second goes
                // to -826 and shows row 7. Reuse stops once the last data row is shown.
                moveList[i].GetTransform().localPosition = new Vector3(0, -(mItemWidth * (i + 1) + positionY), 0);
                moveList[i].SetItemInfo(dataList[currentIndex], currentIndex); 
            }
        }

        // 向下拉
        else if (relative.y < 0)
        {
            // Dragging down mirrors this from the top row, collecting bottom rows at or below
            // -offsetY.
            Transform trans = childList[0].GetTransform();
            positionY = trans.localPosition.y;
            positionY = Mathf.Abs(positionY);
            int currentIndex = (int)(positionY / mItemWidth);

            if (currentIndex > 0 && currentIndex>0)
            {
                for (int i = childList.Count - 1; i >= 0; i--)
                {
                    trans = childList[i].GetTransform();
                    localY = trans.localPosition.y + transform.localPosition.y + DynamicComponent.localPosition.y;
                    if (localY > -offsetY) break;
                    moveList.Add(childList[i]);//下面超出范围的就增加到list中保存起来,用于更新内容
                }
            }
            for (int i = 0, imax = moveList.Count; i < imax; i++)
            {
                if (currentIndex <= 0) break;

                currentIndex--;
                if (currentIndex < 0)
                {
                    continue;
                }
                if (currentIndex >= dataList.Count)
                {
                    continue;
                }

                // Collected rows go above the top row with earlier data. With positionY 590 the
                // first is placed at -472 and shows row 4. Nothing moves when the top row already
                // shows row 0.
                moveList[i].GetTransform().localPosition = new Vector3(0, -(positionY - mItemWidth * (i + 1)), 0);
                moveList[i].SetItemInfo(dataList[currentIndex], currentIndex); 
            }
        }
        // The bar value follows the panel's y divided by the scroll range.
        currentScrollValue = mTrans.localPosition.y; 
        BarValue = currentScrollValue / endScollValue;
    }

    /// <summary>
    /// Moves by the difference to the target, so the panel ends at that position. It calls the base
    /// MoveRelative, so the drag limit and row reuse are skipped.
    /// </summary>
    public void ResetPositionFirst(Vector3 relative)
    {  
        base.MoveRelative(relative - transform.localPosition); 
    }

    /// <summary>
    /// The bar properties read 0 and ignore writes when no scroll bar is assigned.
    /// </summary>
    public float BarSize
    {
        get
        {
            if (scrollBar == null) return 0;
            return scrollBar.barSize;
        }
        set
        {
            if (scrollBar != null)
            {
                if (value > 0.9f) value = 0.9f;
                scrollBar.barSize = value;
            }
        }
    }

    public float BarValue
    {
        get
        {
            if (scrollBar == null) return 0;
            return scrollBar.value;
        }
        set
        {
            if (scrollBar != null)
            {
                scrollBar.value = value;
            }
        }
    }

    public float BarAlpha
    {
        get
        {
            if (scrollBar == null) return 0;
            return scrollBar.alpha; ;
        }
        set
        {
            if (scrollBar != null)
            {
            }
        }
    }
}
