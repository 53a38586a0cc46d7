/*
 * Recycles a fixed set of mission cards while the list scrolls, so a few cards can show a longer
 * mission list. Init stores the cards from MissionMediator and the full data list. On each
 * vertical move, MoveRelative sorts the cards top to bottom. It then moves the cards that have
 * passed a threshold to the far end and rebinds them to the next or previous MissionData. A card's
 * data index is its absolute y divided by mItemWidth.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
public class MissionScorllView : UIScrollView
{
    public delegate void MovePanelCallBack();

    /// <summary>
    /// The row height of 145 matches the -145 * index placement in MissionMediator.Update.
    /// </summary>
    public int mItemWidth = 145;

    private float offsetY;
    private int dataCount;
    private int targetCount;

    private float positionY;
    private float localY;

    private List<MissionComponent> childList;
    private List<MissionComponent> moveList = new List<MissionComponent>();
    private List<MissionData> dataList;
    private UIPanel mUiPanel; 

    public Transform DynamicComponent;    //放置挂架的地方
    public Transform mTrans;

    private float startScrollValue;
    private float endScollValue;

    public MovePanelCallBack mMovePanelCallBack;

    public int itemCount = 6;

    public void Init(List<MissionComponent> component, List<MissionData> mission)
    {

        itemCount = 6; //数据
        dataCount = mission.Count;
        childList = component;
        dataList = mission;
        mTrans = this.transform;

        itemCount = dataCount < itemCount ? itemCount : dataCount;

        // The recycling threshold is 7 * 145 / 2 = 507.5 units from the centre.
        offsetY = (7 * mItemWidth / 2f);

        startScrollValue = 4;
    }

    public override void MoveRelative(Vector3 relative)
    {
        // Each drag step is limited to ±50 units before the base class applies it.
        relative.y = Mathf.Clamp(relative.y, -50, 50);                       //鼠标修改的参数要乘5，得到最后传递的值要小于50
        base.MoveRelative(relative);

        if (childList == null || childList.Count == 0)
        {
            return;
        }

        // Sorts by descending y, so childList[0] is the top card and the last entry is the bottom
        // card.
        childList.Sort(delegate(MissionComponent a, MissionComponent b)
        {
            Vector3 ab = b.GetPosition();
            return ab.y.CompareTo(a.GetPosition().y);
        });

        moveList.Clear();

        if (relative.y > 0)                          //上滑动 , 往
        {
            Transform tran = childList[childList.Count - 1].GetTransform();       //下面还有数据的时候可以动
            positionY = tran.localPosition.y;                                     //y方向的数据

            positionY = Mathf.Abs(positionY);                                     //获取绝对值

            // A bottom card at y -725 gives index 5, the last data index it shows.
            int index = (int)(positionY / mItemWidth);                            //应该取的数据id
            if (index < dataCount - 1)                                            //拿到最大的id下标
            {
                for (int i = 0, imax = childList.Count; i < imax; i++)
                {
                    tran = childList[i].GetTransform();

                    localY = tran.localPosition.y + this.transform.localPosition.y + DynamicComponent.localPosition.y;

                    // Top cards are collected only while their combined y is still above the
                    // threshold; the first card below it stops the scan.
                    if (localY < offsetY)                                        //判断条件
                    {
                        break;
                    }

                    moveList.Add(childList[i]);
                }
            }

            for (int i = 0, imax = moveList.Count; i < imax; i++)
            {
                if (index >= dataCount - 1)
                {
                    break;
                }

                index++;

                // Each recycled card goes below the bottom one; with positionY 725, the first
                // lands at -870 and shows dataList[6].
                moveList[i].GetTransform().localPosition = new Vector3(0, -(mItemWidth * (i + 1) + positionY), 0);             //确定位置

                moveList[i].SetItemInfo(dataList[index]);
            }
        }
        else if (relative.y < 0)                        //下滑 , 往上移动展示面板
        {
            Transform tran = childList[0].GetTransform();
            positionY = tran.localPosition.y;
            positionY = Mathf.Abs(positionY);

            int index = (int)(positionY / mItemWidth);
            if (index > 0)
            {
                for (int i = childList.Count - 1; i >= 0; i--)
                {
                    tran = childList[i].GetTransform();
                    localY = tran.localPosition.y + this.transform.localPosition.y + DynamicComponent.localPosition.y;

                    // Cards are collected from the bottom while their combined y is at or below
                    // -offsetY.
                    if (localY > -offsetY)
                    {
                        break;
                    }
                    moveList.Add(childList[i]);
                }
            }


            for (int i = 0, imax = moveList.Count; i < imax; i++)
            {
                if (index <= 0)
                {
                    break;
                }
                index--;

                // Each recycled card goes above the top one; a top card at -870 (index 6) sends
                // the first card to -725 with dataList[5].
                moveList[i].GetTransform().localPosition = new Vector3(0, -(positionY - mItemWidth * (i + 1)), 0);     

                moveList[i].SetItemInfo(dataList[index]);
            }
        }

        if (mMovePanelCallBack != null)
        {
            mMovePanelCallBack();
        }
    }
}
