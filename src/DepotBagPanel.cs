/*
 * Implements the bag-and-depot side of the depot screen on top of BaseBag. The bag side lists
 * items under seven sort tabs. The depot side shows the current page as four ItemComponent rows of
 * four slots each, 16 positions per page. Selecting an item shows the move-in or move-out button
 * depending on whether the item is in the bag, and that button or a double-click asks ItemManager
 * to move it. The current page comes from DepotMediator, which also owns the ten DepotPage tabs
 * defined here; clicking a locked tab offers to unlock one more page for diamonds.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 仓库panel
/// </summary>
public class DepotBagPanel : BaseBag
{
    // 移入背包按钮
    private CButton btn_getin;
    // 移出背包按钮
    private CButton btn_getout;
    private CDynamicComponent m_depotComponent;
    private CDynamicComponent m_itemSortComponent;

    /// <summary>
    /// The four row components of the shown page, rebuilt by RefreshPage; SetDepotItem and
    /// RemoveDepotItem index into this list.
    /// </summary>
    private List<ItemComponent> m_depotList = new List<ItemComponent>();

    /// <summary>
    /// Sort tabs, one for each eBagSort value from 0 to 6.
    /// </summary>
    private List<BagSortComponent> m_bagSortList = new List<BagSortComponent>();

    public DepotBagPanel()
    {
    }

    public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        base.Init(parentMediator, panel, allowDrag);
        btn_getin = panel.GetElementBase("(Button)getin") as CButton;
        btn_getin.SetClickDelegate(OnClickGetIn);
        btn_getout = panel.GetElementBase("(Button)getout") as CButton;
        btn_getout.SetClickDelegate(OnClickGetOut);
        m_depotComponent = panel.GetElementBase("(DynamicComponent)depot") as CDynamicComponent;
        m_itemSortComponent = panel.GetElementBase("(DynamicComponent)tabcomponent") as CDynamicComponent;
    }

    // 移入按键
    void OnClickGetIn(CButton button)
    {
        // Nothing happens unless a selected element with item info exists.
        if (m_selectItemElement == null)
        {
            return;
        }

        if (m_selectItemElement.packItemInfo == null)
        {
            return;
        }
        // 当前仓库第几页
        int page = SingletonObject<DepotMediator>.GetInst().CurrPage;
        // 找到第一个仓库空位
        int newPos = SingletonObject<ItemManager>.GetInst().GetDepotEmptyPos(page, m_selectItemElement.packItemInfo.ItemID);
        // -1 means the current page has no free slot for this item.
        if (newPos == -1)
        {
            // 仓库没有空位
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2950005), Color.red);
            return;
        }

        // 背包的道具不能入库判断
        if (m_selectItemElement.packItemInfo.ItemID / 10000000 == 4)
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(m_selectItemElement.packItemInfo.ItemID);
            if (itemContent != null && itemContent.CanSave == 0)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2950007), Color.red);
                return;
            }
        }

        SingletonObject<ItemManager>.GetInst().GetInItem(m_selectItemElement.packItemInfo, newPos);
        // Both buttons are hidden after the request, so a new selection is needed before the next
        // move.
        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }

    // 移出按键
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

        // Refuses the move when the bag has no room for this item ID.
        if(SingletonObject<ItemManager>.GetInst().IsBagFull(m_selectItemElement.packItemInfo.ItemID))
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600016), Color.red);
            return;
        }

        SingletonObject<ItemManager>.GetInst().GetOutItem(m_selectItemElement.packItemInfo);
        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }



    public override void DoubleClick()
    {
        base.DoubleClick();
        // A double-click takes the same path as the visible button, with the same checks: bag
        // items move in and depot items move out.
        if (m_selectItemElement != null)
        {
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
        // The buttons follow the selection: a bag item shows move-in, a depot item shows move-out,
        // and no selection or a selection without item info hides both.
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

    // 设置仓库道具item
    public void SetDepotItem(ItemData data)
    {
        if (data == null)
        {
            return;
        }
        // 计算仓库页码
        int page = SingletonObject<DepotMediator>.GetInst().CurrPage;
        // Items outside the current page are ignored; with page 2, only positions 32 to 47 are
        // shown.
        if (data.Pos < page * 16 || data.Pos >= (page + 1) * 16)
        {
            return;
        }
        // Position 37 on page 2 gives index 5, which is row 1 (5 / 4) and slot 1 (5 % 4).
        int index = data.Pos % 16;
        int subIndex = index % 4;
        int depotIndex = index / 4;
        if (depotIndex < 4)
        {
            m_depotList[depotIndex].SetItem(data, subIndex);
        }
    }

    // 移除仓库中的道具
    public void RemoveDepotItem(int pos)
    {
        // Uses the same row and slot mapping as SetDepotItem, without the page range check.
        int index = pos % 16;
        int subIndex = index % 4;
        int depotIndex = index / 4;
        if (depotIndex < 4)
        {
            m_depotList[depotIndex].SetItem(null, subIndex);
        }
    }

    public void ResetLabelLanguage()
    {
        if (btn_getin != null)
        {
            btn_getin.Text = Common.GetText(2950001);
        }
        if (btn_getout != null)
        {
            btn_getout.Text = Common.GetText(2950002);
        }
    }

    /// <summary>
    /// 获取显示的物件列表
    /// </summary>
    /// <param name="sort">排序类型</param>
    /// <returns>返回物件列表</returns>
    protected override List<ItemData> GetShowItemList(eBagSort sort)
    {
        return SingletonObject<ItemManager>.GetInst().GetShowItemList(sort);
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();
        // 类型标题
        m_itemSortComponent.ClearItem();
        m_bagSortList.Clear();
        // Builds one tab for each eBagSort value from 0 to 6, then turns the first one on.
        for (int i = 0; i < 7; i++)
        {
            BagSortComponent component = new BagSortComponent(m_itemSortComponent, "component_item_sort", (eBagSort)i, TabSortCallback);
            m_bagSortList.Add(component);
        }
        m_itemSortComponent.RepositionNow();

        if (m_bagSortList.Count > 0)
        {
            m_bagSortList[0].ToggleValue = true;
        }

        btn_getin.SetActive(false);
        btn_getout.SetActive(false);
    }

    /// <summary>
    /// 根据分类显示道具
    /// </summary>
    /// <param name="sort"></param>
    private void TabSortCallback(eBagSort sort)
    {
        // Stores the sort in m_currSort before rebuilding the bag list through InitItem.
        m_currSort = sort;
        List<ItemData> itemAllList = GetShowItemList(sort);
        InitItem(itemAllList, true);
    }

    // 刷新当前页
    public void RefreshPage(int page)
    {
        
        // The four rows are recreated empty, then filled only from depot items whose Pos falls
        // within this page's 16 positions.
        m_depotComponent.ClearItem();
        m_depotList.Clear();
        // 添加临时道具
        for (int i = 0; i < 4; i++)
        {
            ItemComponent com = new ItemComponent(m_parentMediator, packScrollView, this, m_depotComponent);
            m_depotList.Add(com);
        }
        m_depotComponent.RepositionNow();

        // 添加仓库道具
        List<ItemData> list = SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotList;
        foreach (ItemData data in list)
        {
            if (data.Pos >= page * 16 && data.Pos < (page + 1) * 16)
            {
                SetDepotItem(data);
            }
        }
    }

    public override void Close()
    {
        // Sort tabs are closed before the base Close, and the depot rows are cleared after it.
        for (int i = 0; i < m_bagSortList.Count; i++)
        {
            m_bagSortList[i].Close();
        }
        m_bagSortList.Clear();
        m_itemSortComponent.ClearItem();
        base.Close();
        m_depotComponent.ClearItem();
        m_depotList.Clear();
    }
}

/// <summary>
/// One numbered depot page tab; page index 0 binds the elements page1 and lock1 and shows the label
/// 1.
/// </summary>
public class DepotPage
{
    // 页标签
    private CButton btn_page;
    private CSprite spr_lock;
    /// <summary>
    /// Decides what a click does: an unlock offer when locked, a page switch otherwise.
    /// </summary>
    private bool m_bLock = false;
    private DepotMediator m_parentmediator;
    private int m_nPage;

    public DepotPage(int page, CPanel panel, DepotMediator mediator)
    {
        m_parentmediator = mediator;
        m_nPage = page;
        btn_page = panel.GetElementBase("(Button)page" + (page + 1)) as CButton;
        btn_page.SetClickDelegate(OnClickPage);
        btn_page.Text = (page + 1).ToString();
        spr_lock = panel.GetElementBase("(Sprite)lock" + (page + 1)) as CSprite;
    }

    // 点击页
    void OnClickPage(CButton button)
    {
        if (m_bLock)
        {
            int price = SingletonObject<ItemManager>.GetInst().GetDepotPagePrice();
            // Shows an OK/Cancel prompt with the page price, and only OK goes on.
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(2950006, price), (PopFrameMediator.ClickType mClickType) =>
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk)
                {

                    // 解锁
                    if (SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-price, m_parentmediator, true))
                    {
                        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);
                        SingletonObject<AvatarDataManager>.GetInst().ForverData.DepotPage++;
                        if (m_parentmediator != null)
                        {
                            m_parentmediator.RefreshPageState();
                        }
                    }
                }
            }, true);
        }
        else
        {
            // 刷新当前页
            if (m_parentmediator != null)
            {
                // byClick true makes RefreshPage skip the reload when this page is already shown.
                m_parentmediator.RefreshPage(m_nPage, true);
            }
        }
    }

    /// <summary>
    /// 设置页的精灵状态
    /// </summary>
    /// <param name="bSelect">true:选择状态，false:普通状态</param>
    public void SetPageSprite(bool bSelect)
    {
        if (bSelect)
        {
            btn_page.MySprite.spriteName = "floor_cardclass_gold";
        }
        else
        {
            btn_page.MySprite.spriteName = "floor_cardclass_silve";
        }
    }

    public void SetLock(bool bLock)
    {
        m_bLock = bLock;
        // A locked tab is grayed, shows its lock sprite and hides its number label.
        if (bLock)
        {
            btn_page.SetGrayscale(true);
            spr_lock.SetActive(true);
            btn_page.MyLabel.gameObject.SetActive(false);
        }
        else
        {
            btn_page.SetGrayscale(false);
            spr_lock.SetActive(false);
            btn_page.MyLabel.gameObject.SetActive(true);
        }
    }

}
