/*
 * Scrolls queued text messages across the screen from right to left in a fixed set of rows.
 * AddText opens the dialog and queues a message. Each Update advances the moving items, tries to
 * place hidden waiting items, and turns at most one queued message into a pooled panel item. A row
 * accepts a new item only when the row's last item has moved far enough ahead, judged by send
 * times and AheadTime; an item with no free row waits hidden. lastRowTextList holds the latest
 * item for each row, and UpdatePanel must size it before any row can be found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BulletScreenDialog : BaseMediator
{
    private CDynamicComponent dynamicButtet;
    /// <summary>
    /// Messages not yet turned into items; Update takes one per frame.
    /// </summary>
    private Queue<string> msgList = new Queue<string>();
    /// <summary>
    /// itemList holds every live item, moveList the ones scrolling, and waiteList the ones created
    /// but hidden until a row frees up.
    /// </summary>
    private List<BulletScreenTextItem> itemList = new List<BulletScreenTextItem>();
    private List<BulletScreenTextItem> moveList = new List<BulletScreenTextItem>();
    private List<BulletScreenTextItem> waiteList = new List<BulletScreenTextItem>();
    private BulletScreenConfig config = new BulletScreenConfig();

    public BulletScreenDialog()
        : base("panel_ui_bullet_screen", new string[] { "BulletScreenTextItem" })
    {
        // Replaces the default of 10, so each message takes this many time units to cross the
        // screen; AheadTime and AddToMoveList both divide by it.
        config.MoveInterval = 30f;
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        this.dynamicButtet = this.panel.GetElementBase("(DynamicComponent)bulletScreen") as CDynamicComponent;
    }

    public override void Close(CButton button)
    {
        base.Close(button);

        msgList.Clear();
        waiteList.Clear();
        moveList.Clear();

        // Items are cleared before the dynamic component returns their panels to the pool. The row
        // table is emptied, so UpdatePanel must refill it before rows can be assigned again.
        foreach (BulletScreenTextItem item in this.itemList)
        {
            item.ClearComponent();
        }

        this.dynamicButtet.ClearItem();
        this.itemList.Clear();
        this.lastRowTextList.Clear();
    }
    public override void Update()
    {
        base.Update();
        // When Move returns true the loop reads the same index again, so the next item is not
        // skipped if the item left moveList during the call, as OnMoveEnd does.
        for (int i = 0; i < moveList.Count; i++)
        {
            if (moveList[i].Move())
            {
                i--;
            }
        }

        BulletScreenTextItem item = null;
        // Waiting items are retried every frame in order. GetRowIndex also restamps SendTime, so a
        // placed item's send time is when it got its row, not when it was created.
        for (int i = 0; i < waiteList.Count; i++)
        {
            item = waiteList[i];
            int rowIndex = GetRowIndex(item);
            if (rowIndex != -1)
            {
                item.ComGameObject.SetActive(true);

                AddToMoveList(item, rowIndex);
                moveList.Add(item);
                waiteList.Remove(item);
                i--;
            }
        }

        // Only one queued message becomes an item per frame, which spreads out a burst of AddText
        // calls.
        if (msgList.Count > 0)
        {
            CPanel panel = this.dynamicButtet.AddItem("BulletScreenTextItem");
            item = new BulletScreenTextItem(panel, msgList.Dequeue(), config);
            item.OnMoveEnd = OnMoveEnd;
            itemList.Add(item);

            int rowIndex = GetRowIndex(item);
            if (rowIndex != -1)
            {
                AddToMoveList(item, rowIndex);
                moveList.Add(item);
            }
            else
            {
                waiteList.Add(item);
                item.ComGameObject.SetActive(false);

            }
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        // Adds one empty slot per configured row. RowCount must be set before this runs, because
        // later changes do not resize the table.
        for (int i = 0; i < config.RowCount; i++)
        {
            lastRowTextList.Add(null);
        }
    }

    /// <summary>
    /// Returns the live config instance, so a change made through it takes effect on the next
    /// placement or AheadTime check.
    /// </summary>
    public BulletScreenConfig Config()
    {
        return this.config;
    }

    public void AddText(string text)
    {
        // The message is queued inside the callback passed to Open, not directly.
        Open(() =>
        {
            msgList.Enqueue(text);
        }
        );
    }



    //移动文字
    private void AddToMoveList(BulletScreenTextItem textItem, int rowIndex)
    {
        textItem.RowIndex = rowIndex;

        lastRowTextList[rowIndex] = textItem;

        // Rows stack downward. With the defaults (TopDistance -70, RowHeight 50, RowDistance 15),
        // row 0 sits at y -70 and row 2 at -70 - 100 - 30 = -200.
        float rowY = config.TopDistance - rowIndex * config.RowHeight - rowIndex * config.RowDistance;

        Vector3 start = new Vector3(GetScreenWidth(), rowY, 0);
        Vector3 end = new Vector3(-textItem.GetRectWidth(), rowY, 0);
        // The third argument is path length divided by MoveInterval. For example, screen width
        // 1280 and text width 220 give 1500 / 30 = 50 per time unit, so every text crosses in
        // MoveInterval units and longer texts move faster.
        textItem.StartMove(start, end, (GetScreenWidth() + textItem.GetRectWidth()) / config.MoveInterval);
    }

    private void OnMove(int index, float time)
    {
        for (int i = 0; i < itemList.Count; i++)
        {
            if (itemList[i].Move())
            {
                i--;
            }
        }
    }


    //行
    private List<BulletScreenTextItem> lastRowTextList = new List<BulletScreenTextItem>();//最后一次滚动消息的row

    /// <summary>     
    /// 得到接下来要显示消息的row
    /// </summary>
    /// <param name="newTextItem">该消息</param>
    /// <returns></returns>
    private int GetRowIndex(BulletScreenTextItem newTextItem)
    {
        int rowIndex = -1;  //所在的row
        //当前时间
        newTextItem.SendTime = Time.realtimeSinceStartup;

        // Rows are tried from 0, so upper rows fill first. The result is the first row that is
        // empty, or whose last item was sent at least AheadTime earlier; -1 means no row fits.
        for (int i = 0; i < lastRowTextList.Count; i++)
        {
            if (lastRowTextList[i] == null)
            {
                rowIndex = i;
                break;
            }
            else
            {
                float sendTimeOffset = newTextItem.SendTime - lastRowTextList[i].SendTime;
                float aheadTime = AheadTime(lastRowTextList[i].GetRectWidth(), newTextItem.GetRectWidth());

                if (sendTimeOffset >= aheadTime)
                {
                    rowIndex = i;
                    break;
                }
            }
        }

        return rowIndex;
    }

    /// <summary>
    /// True when the item's right edge plus MinCellDistance is left of the screen's right edge,
    /// that is, a gap of at least MinCellDistance has opened behind it.
    /// </summary>
    private bool CanPushRow(BulletScreenTextItem item)
    {
        //当前位置如果加上宽度小于屏幕宽度 ,则可以推送
        if (item.ComGameObject.transform.localPosition.x + item.GetRectWidth() + config.MinCellDistance < GetScreenWidth())
        {
            return true;
        }
        return false;
    }

    //获得新出现的文本前面的文本和新出现的文本相距MinCellDistance的时间
    private float AheadTime(float lastTextWidth, float newTextWidth)
    {
        float time = 0;
        float screenWidth = GetScreenWidth();
        // A new text at least as long moves at least as fast and may catch up. The wait is the
        // time for the last text's tail to get MinCellDistance past the left edge, minus the time
        // the new head needs to reach that edge. For example, width 1280, interval 30, last 100,
        // new 220 gives 1400/46 - 1280/50 ≈ 4.83.
        if (lastTextWidth <= newTextWidth)
        {
            float totalDistance = screenWidth + lastTextWidth + config.MinCellDistance;
            float speed = (lastTextWidth + screenWidth) / config.MoveInterval;
            float lastDistance = screenWidth;
            float speed2 = (newTextWidth + screenWidth) / config.MoveInterval;
            time = totalDistance / speed - lastDistance / speed2;
        }
        else
        {
            // A shorter new text is slower and never closes the gap, so it only waits until the
            // last text's tail is MinCellDistance inside the screen. For last 220 and new 100 that
            // is 240 / 50 = 4.8.
            float totalDistance = lastTextWidth + config.MinCellDistance;
            float speed = (lastTextWidth + screenWidth) / config.MoveInterval;
            time = totalDistance / speed;
        }
        return time;
    }

    private float GetScreenWidth()
    {
        return SingletonObject<UIManager>.GetInst().GetScreenSize().x;
    }

    private void OnMoveEnd(BulletScreenTextItem item)
    {
        item.ClearComponent();

        // The row is freed only if this item is still its latest entry; if a newer item has taken
        // the row, the slot keeps pointing at that one.
        int index = lastRowTextList.IndexOf(item);
        if (index != -1)
        {
            lastRowTextList[index] = null;
        }

        dynamicButtet.RemoveItem(item.Panel);
        itemList.Remove(item);
        moveList.Remove(item);
    }
}


/// <summary>
/// Layout and timing defaults in screen units; BulletScreenDialog replaces MoveInterval with 30.
/// TopDistance is negative because rows are laid out downward from it.
/// </summary>
public class BulletScreenConfig
{
    public int RowCount = 4;
    public float RowHeight = 50;
    public float RowDistance = 15;
    public float MinCellDistance = 20;
    public float TopDistance = -70;
    public float MoveInterval = 10;
}
