/*
 * Bag view paired with a 4 by 4 trusteeship depot grid. Bag items come from ItemManager in map
 * sort order. RefreshPage builds the depot as four ItemComponent rows and fills them from
 * MapTrusteeshipList by each item's Pos. Selecting an item shows get-in for bag items or get-out
 * for depot items. Those buttons, or a double click, hand the selected stack to
 * MapTrusteeshipManager, asking for a count first when the stack holds more than one.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MapTrusteeshipPanel : BaseBag
{
    CButton btn_getin;
    CButton btn_getout;

    CDynamicComponent m_mapComponent;
    List<ItemComponent> m_depotList = new List<ItemComponent>();

    /// <summary>
    /// Set by the owning mediator and called after SetMapItem, RemoveMapItem and RefreshPage; each
    /// call site skips it while it is null.
    /// </summary>
    public Action m_costChange;

    public MapTrusteeshipPanel()
    {

    }

    public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        base.Init(parentMediator, panel, allowDrag);

        btn_getin = panel.GetElementBase("(Button)getin") as CButton;
        btn_getin.SetClickDelegate(OnClickGetIn);

        btn_getout = panel.GetElementBase("(Button)getout") as CButton;
        btn_getout.SetClickDelegate(OnClickGetOut);

        m_mapComponent = panel.GetElementBase("(DynamicComponent)depot") as CDynamicComponent;
    }

    void OnClickGetIn(CButton button)
    {
        if (m_selectItemElement == null || m_selectItemElement.packItemInfo == null)
        {
            return;
        }

        // The free slot is looked up before any dialog opens, and the callback below captures this
        // pos; -1 shows a red tip and stops.
        int pos = SingletonObject<MapTrusteeshipManager>.GetInst().GetEmptyPos(m_selectItemElement.packItemInfo.ItemID);
        if (pos == -1)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2950005), Color.red);
            return;
        }

        if (m_selectItemElement.packItemInfo.Num > 1)
        {
            SingletonObject<SingleOperateMediator>.GetInst().SetOperateInfo(eSingleOperateType.MapTrusteeship_GetIn, m_selectItemElement.packItemInfo,
                (num) => {
                    // The count dialog answers later, so the selection is checked again before
                    // anything moves.
                    if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
                    {
                        // Moving the whole stack leaves nothing behind to act on, so both buttons
                        // are hidden; a partial count keeps them visible.
                        if (num >= m_selectItemElement.packItemInfo.Num)
                        {
                            btn_getin.SetActive(false);
                            btn_getout.SetActive(false);
                        }
                        SingletonObject<MapTrusteeshipManager>.GetInst().GetIn(m_selectItemElement.packItemInfo, num, pos);
                    }
                });
        }
        else
        {
            // A single item always moves in full, so the buttons are hidden at once.
            btn_getin.SetActive(false);
            btn_getout.SetActive(false);
            SingletonObject<MapTrusteeshipManager>.GetInst().GetIn(m_selectItemElement.packItemInfo, m_selectItemElement.packItemInfo.Num, pos);
        }
    }

    void OnClickGetOut(CButton button)
    {
        if (m_selectItemElement == null)
        {
            return;
        }

        if (m_selectItemElement.packItemInfo == null)
        {
            return;
        }

        // Taking an item out is refused with a red tip when the bag has no room for this ItemID.
        if (SingletonObject<ItemManager>.GetInst().IsBagFull(m_selectItemElement.packItemInfo.ItemID))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600016), Color.red);
            return;
        }

        if (m_selectItemElement.packItemInfo.Num > 1)
        {
            SingletonObject<SingleOperateMediator>.GetInst().SetOperateInfo(eSingleOperateType.MapTrusteeship_GetOut, m_selectItemElement.packItemInfo,
                (num) => {
                    if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
                    {
                        if (num >= m_selectItemElement.packItemInfo.Num)
                        {
                            btn_getin.SetActive(false);
                            btn_getout.SetActive(false);
                        }
                        SingletonObject<MapTrusteeshipManager>.GetInst().GetOut(m_selectItemElement.packItemInfo, num);
                    }
                    
                });
        }
        else
        {
            btn_getin.SetActive(false);
            btn_getout.SetActive(false);
            SingletonObject<MapTrusteeshipManager>.GetInst().GetOut(m_selectItemElement.packItemInfo, m_selectItemElement.packItemInfo.Num);
        }
    }

    public override void DoubleClick()
    {
        base.DoubleClick();
        if (m_selectItemElement != null)
        {
            // IsInBag picks the direction, so a double click moves the item to the other side.
            if (m_selectItemElement.IsInBag)
            {
                OnClickGetIn(null);
            }
            else
            {
                OnClickGetOut(null);
            }
        }
    }

    public override void SelectItem()
    {
        base.SelectItem();
        // For a valid selection exactly one of the two buttons shows; with no selection, neither
        // does.
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if (m_selectItemElement.IsInBag)
            {
                btn_getin.SetActive(true);
                btn_getout.SetActive(false);
            }
            else
            {
                btn_getin.SetActive(false);
                btn_getout.SetActive(true);
            }
        }
        else
        {
            btn_getin.SetActive(false);
            btn_getout.SetActive(false);
        }
    }

    public void SetMapItem(ItemData data, bool updateCost = true)
    {
        if (data == null)
        {
            return;
        }

        // Only positions 0..15 fit the grid; anything else is ignored.
        if (data.Pos < 0 || data.Pos >= 16)
        {
            return;
        }

        int pos = data.Pos % 16;
        int col = pos % 4;
        int line = pos / 4;

        if (line < 4)
        {
            m_depotList[line].SetItem(data, col);
        }

        //刷新消耗钻石显示
        if (m_costChange != null && updateCost)
        {
            m_costChange();
        }
    }

    public void RemoveMapItem(int pos)
    {
        int index = pos % 16;
        int col = index % 4;
        int line = index / 4;

        if (line < 4)
        {
            m_depotList[line].SetItem(null, col);
        }

        //刷新消耗钻石显示
        if (m_costChange != null)
        {
            m_costChange();
        }
    }

    public void ResetLabelLanguage()
    {
        if (btn_getin != null)
        {
            btn_getin.Text = Common.GetText(6900004);
        }

        if (btn_getout != null)
        {
            btn_getout.Text = Common.GetText(6900005);
        }
    }

    protected override List<ItemData> GetShowItemList(eBagSort sort)
    {
        return SingletonObject<ItemManager>.GetInst().GetShowItemList(sort);
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();

        // The bag is reloaded in map sort order, and both move buttons stay hidden until
        // SelectItem sees a new selection.
        List<ItemData> list = GetShowItemList(eBagSort.Map);
        InitItem(list, true);

        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }

    public void RefreshPage()
    {
        // Old rows are dropped before four new ones are made, so repeated refreshes do not pile up
        // rows.
        m_mapComponent.ClearItem();
        m_depotList.Clear();

        for (int i = 0; i < 4; i++)
        {
            ItemComponent ic = new ItemComponent(m_parentMediator, packScrollView, this, m_mapComponent, null, 0, false, false);
            m_depotList.Add(ic);
        }

        m_mapComponent.RepositionNow(true);

        List<ItemData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.MapTrusteeshipList;
        foreach (var d in list)
        {
            if (d.Pos >= 0 && d.Pos < 16)
            {
                // updateCost is false here, so the cost is recomputed once after the loop instead
                // of once per item.
                SetMapItem(d, false);
            }
        }

        //刷新消耗钻石显示
        if (m_costChange != null)
        {
            m_costChange();
        }
    }

    public override void Close()
    {
        // The depot rows are released along with the panel; RefreshPage must run again to rebuild
        // them before SetMapItem or RemoveMapItem is used.
        base.Close();
        m_mapComponent.ClearItem();
        m_depotList.Clear();
    }
}
