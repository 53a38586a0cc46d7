/*
 * Drives a bag screen: seven category tabs filter the shown item list, and a row of buttons sorts,
 * sells, batch-splits, locks, uses or equips the selected item. BagSortComponent wraps one tab and
 * reports its category through a callback when the tab turns on; BagPanel rebuilds those tabs in
 * UpdatePanel and closes them in Close. SelectItem decides which buttons are visible for the
 * current selection, and the sell and use handlers pass work to singleton managers and mediators,
 * often through dialogs whose callbacks re-read the selection when they run. The use button runs a
 * small state machine (Use, Equip, CD, Press) that Update steps each frame with two timers: one
 * for the cooldown after a click use, one for repeated use while the button is held.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One category tab created inside a dynamic component; it reports its own sort value to the
/// callback only when the tab is switched on, never when it is switched off.
/// </summary>
public class BagSortComponent
{
    private CTabButton tab_sort;
    /// <summary>
    /// May be null; OnTabStateChange checks it before calling.
    /// </summary>
    private Action<eBagSort> m_callback;

    private eBagSort m_sort;

    /// <summary>
    /// Write-only; setting it to true is how BagPanel selects the first tab, which in turn fires
    /// the callback.
    /// </summary>
    public bool ToggleValue
    {
        set { tab_sort.ToggleValue = value; }
    }

    /// <summary>
    /// Adds a new item to the parent from the named template and binds its tab button. The state
    /// handler is registered before any toggling, so later ToggleValue changes reach the callback.
    /// A sort value outside the seven cases keeps the template's text.
    /// </summary>
    public BagSortComponent(CDynamicComponent parent, string name, eBagSort sort, Action<eBagSort> callback)
    {
        CPanel panel = parent.AddItem(name);
        tab_sort = panel.GetElementBase("(TabButton)all") as CTabButton;
        tab_sort.SetStateChange(OnTabStateChange);
        m_sort = sort;
        m_callback = callback;
        switch (sort)
        {
            case eBagSort.All: tab_sort.Text = Common.GetText(9000128); break;
            case eBagSort.Equip: tab_sort.Text = Common.GetText(9000129); break;
            case eBagSort.Jewel: tab_sort.Text = Common.GetText(9000130); break;
            case eBagSort.Fuwen: tab_sort.Text = Common.GetText(9000131); break;
            case eBagSort.Map: tab_sort.Text = Common.GetText(9000132); break;
            case eBagSort.Wenshen: tab_sort.Text = Common.GetText(9000133); break;
            case eBagSort.Sundries: tab_sort.Text = Common.GetText(9000134); break;
        }

        // With optionCanBeNone false, clicking the active tab cannot turn it off, so one category
        // stays selected.
        tab_sort.MyUIToggle.optionCanBeNone = false;
    }

    /// <summary>
    /// Re-allows the none state before clearing the toggle so that switching it off is permitted;
    /// the false state is ignored by OnTabStateChange, so no callback fires.
    /// </summary>
    public void Close()
    {
        tab_sort.MyUIToggle.optionCanBeNone = true;
        tab_sort.ToggleValue = false;
    }

    void OnTabStateChange(CTabButton tabButton, bool state)
    {
        if (state == true && m_callback != null)
        {
            m_callback(m_sort);
        }
    }
}

/// <summary>
/// 背包界面
/// </summary>
public class BagPanel : BaseBag
{
    private CButton btn_sort;
    private CButton btn_lock;
    private CButton btn_sell;
    private CButton btn_multiSplit;
    private CButton btn_useOrEquip;
    /// <summary>
    /// Flips after each successful ring equip; when both ring slots are filled it picks which slot
    /// the next ring replaces, so repeated equips alternate between left and right.
    /// </summary>
    private bool m_bLeftRingPos;
    /// <summary>
    /// Same alternation as the ring flag, used for SpaceEquip and its left and right slots.
    /// </summary>
    private bool m_bLeftCrossPos;
	
    /// <summary>
    /// When true, the sell button opens the batch-sell dialog instead of selling the selected item;
    /// set only by SetSellType.
    /// </summary>
    private bool m_multiSell;
    /// <summary>
    /// One-second cooldown started after a successful click use; while it runs, Update keeps the
    /// use button in the CD state.
    /// </summary>
    private Timer m_useTimer;
    /// <summary>
    /// Current mode of the use button; OnClickUse, OnPressUse and Update branch on it, and
    /// SetUseState is the only place besides UpdatePanel and Refresh that writes it.
    /// </summary>
    private eBagUseState m_useState;

    /// <summary>
    /// Drives repeated use while the use button is held; its length is IntervalTime, which UseItem
    /// sets from the item's PressUseTime.
    /// </summary>
    private Timer m_pressTimer;

    /// <summary>
    /// Tabs are rebuilt on every UpdatePanel and closed and cleared in Close.
    /// </summary>
    private List<BagSortComponent> m_bagSortList = new List<BagSortComponent>();
    private CDynamicComponent m_itemSortComponent;

    public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
    {
        // Base setup runs first so the panel and shared bag state exist before the buttons are
        // wired.
        base.Init(parentMediator, panel, allowDrag);
        btn_sort = panel.GetElementBase("(Button)sort") as CButton;
        btn_sort.SetClickDelegate(OnClickSort);
        btn_sell = panel.GetElementBase("(Button)sell") as CButton;
        btn_sell.SetClickDelegate(OnClickSell);
        btn_multiSplit = panel.GetElementBase("(Button)multisplit") as CButton;
        btn_multiSplit.SetClickDelegate(OnClcikMultiSplit);
        btn_lock = panel.GetElementBase("(Button)lock") as CButton;
        btn_lock.SetClickDelegate(OnClickLock);
        btn_useOrEquip = panel.GetElementBase("(Button)use") as CButton;
        btn_useOrEquip.SetClickDelegate(OnClickUse);
        // The press delegate drives held use. IntervalTime is replaced per item in UseItem and
        // then read back as the press timer length in OnPressUse.
        btn_useOrEquip.SetDurationPressDelegate(OnPressUse);
        btn_useOrEquip.IntervalTime = 0.05f;
        btn_useOrEquip.PressTime = 0.5f;
        m_useTimer = new Timer();
        m_pressTimer = new Timer();
        m_itemSortComponent = panel.GetElementBase("(DynamicComponent)tabcomponent") as CDynamicComponent;
    }

    /// <summary>
    /// 设置出售按钮状态
    /// </summary>
    private void SetSellType(bool multi, bool showSell)
    {
        // Shows or hides the sell button.
        if (showSell)
        {
            btn_sell.SetActive(true);
        }
        else
        {
            btn_sell.SetActive(false);
        }
        // The label depends on whether the button will batch-sell or sell the single selected
        // item.
        if (multi)
        {
            btn_sell.Text = Common.GetText(2700001);
        }
        else
        {
            btn_sell.Text = Common.GetText(2000045);
        }
        // Stored so OnClickSell knows which path to take.
        m_multiSell = multi;
        // The batch-split button is shown only in batch mode, and only when OpenManager reports
        // feature 1002 open.
        if (SingletonObject<OpenManager>.GetInst().IsOpen(1002) == true)
	    {
		    btn_multiSplit.SetActive(multi);
	    }
        else
        {
            btn_multiSplit.SetActive(false);
        }
    }

    /// <summary>
    /// Reloads the current category from ItemManager, the same source GetShowItemList uses, and
    /// returns the buttons to the no-selection layout.
    /// </summary>
    private void OnClickSort(CButton button)
    {
        List<ItemData> itemList = SingletonObject<ItemManager>.GetInst().GetShowItemList(m_currSort);
        InitItem(itemList, true);
        SetSellType(true, true);
        btn_useOrEquip.SetActive(false);
        btn_sort.SetActive(true);
        btn_lock.SetActive(false);
    }

    /// <summary>
    /// Opens the batch-split dialog; MultiCallback refreshes the bag count once it reports back.
    /// </summary>
    private void OnClcikMultiSplit(CButton button)
    {
        SingletonObject<MultiEventMediator>.GetInst().OpenType(eMultiEventType.Split, MultiCallback);
    }

    private void MultiCallback()
    {
		UpdateBagNum();
    }

    /// <summary>
    /// In batch mode this only opens the batch-sell dialog. For a single item, the category comes
    /// from integer division of ItemID: 40001234 / 10000000 = 4 takes the item path, and 30005678
    /// gives 3, the equipment path. Any other prefix sells nothing.
    /// </summary>
    private void OnClickSell(CButton button)
    {
        if (m_multiSell == true)
        {
            SingletonObject<MultiEventMediator>.GetInst().OpenType(eMultiEventType.Sell, MultiCallback);
        }
        else
        {
            if (m_selectItemElement == null)
            {
                return;
            }
            if (m_selectItemElement.packItemInfo == null)
            {
                return;
            }

            // Locked items (IsLocked == 1, toggled by OnClickLock) are refused with a tip before
            // any price or dialog check.
            if (m_selectItemElement.packItemInfo.IsLocked == 1)
            {
                SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000041));
                return;
            }

            int itemID = m_selectItemElement.packItemInfo.ItemID;
            if (itemID / 10000000 == 4)
            {
                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemID) as ItemContent;
                if (itemContent != null)
                {

                    // A sell price of zero or less marks the item as unsellable.
                    if (itemContent.SellPrice <= 0)
                    {
                        SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000033));
                        return;
                    }

                    // A single item gets an OK/Cancel prompt and sells exactly one. The callback
                    // rechecks the selection because it may have changed while the dialog was
                    // open.
                    if (m_selectItemElement.packItemInfo.Num <= 1)
                    {
                        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                            Common.GetTextS(1400092, m_selectItemElement.packItemInfo.Num, Common.GetText(itemContent.Name)), delegate(PopFrameMediator.ClickType clickType)
                            {
                                if (clickType == PopFrameMediator.ClickType.clickOk && m_selectItemElement != null)
                                {
                                    // SellItem returns the gold earned, which is credited to the
                                    // avatar; SetItem then redraws the slot from the updated item
                                    // info.
                                    long gold = SingletonObject<ItemManager>.GetInst().SellItem(m_selectItemElement.packItemInfo, 1);
                                    SetItem(m_selectItemElement.packItemInfo);
                                    SingletonObject<AvatarDataManager>.GetInst().AddGold(gold);
                                    SetSellType(false, false);
                                    btn_useOrEquip.SetActive(false);
                                    btn_sort.SetActive(true);
                                    btn_lock.SetActive(false);
									
                                    UpdateBagNum();
                                }
                            });
                    }
                    else
                    {
                        // Stacks open a quantity dialog, and the callback receives the chosen
                        // count.
                        SingletonObject<SingleOperateMediator>.GetInst().SetOperateInfo(eSingleOperateType.Sell, m_selectItemElement.packItemInfo, delegate(int num)
                        {
                            if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
                            {
                                // If the count covers the whole stack, the selection-specific
                                // buttons are hidden before selling, since the slot will be empty
                                // afterward. For example, selling 5 of a stack of 5 hides them,
                                // while selling 3 of 5 leaves them up.
                                if (num >= m_selectItemElement.packItemInfo.Num)
                                {
                                    SetSellType(false, false);
                                    btn_useOrEquip.SetActive(false);
                                    btn_sort.SetActive(true);
                                    btn_lock.SetActive(false);
                                }

                                long gold = SingletonObject<ItemManager>.GetInst().SellItem(m_selectItemElement.packItemInfo, num);
                                SetItem(m_selectItemElement.packItemInfo);
                                SingletonObject<AvatarDataManager>.GetInst().AddGold(gold);

                                UpdateBagNum();
                            }
                                
                        });
                    }
                }
            }
            else if (itemID / 10000000 == 3)
            {
                // Equipment with a nonzero JewelID is refused with a red tip.
                if (m_selectItemElement.packItemInfo.JewelID != 0)
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1400207), Color.red);
                    return;
                }

                // Equipment with no static record is dropped silently.
                EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo((int)m_selectItemElement.packItemInfo.ItemID) as EquipContent;
                if (equipContent == null)
                {
                    return;
                }

                // SpaceEquip cannot be sold from here.
                if (equipContent.EquipType == (byte)eEquipType.SpaceEquip)
                {
                    Common.ShowTip(3500056, Color.red);
                    return;
                }

                // Quality 6 or above needs confirmation, and qualities 6, 8 and 7 each choose
                // their own prompt text; lower qualities sell at once.
                byte quality = m_selectItemElement.packItemInfo.Quality;
                if (quality >= 6)
                {
                    String text = String.Empty;
                    if (quality == 6)
                    {
                        text = Common.GetText(1400090);
                    }
                    else if (quality == 8)
                    {
                        text = Common.GetText(1400218);
                    }
                    else if (quality == 7)
                    {
                        text = Common.GetText(1400220);
                    }

                    SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, text, delegate(PopFrameMediator.ClickType clickType)
                    {
                        if (clickType == PopFrameMediator.ClickType.clickOk && m_selectItemElement != null)
                        {
                            long gold = SingletonObject<ItemManager>.GetInst().SellItem(m_selectItemElement.packItemInfo, 1);
                            SetItem(m_selectItemElement.packItemInfo);
                            SingletonObject<AvatarDataManager>.GetInst().AddGold(gold);
                            SetSellType(false, false);
                            btn_useOrEquip.SetActive(false);
                            btn_sort.SetActive(true);
                            btn_lock.SetActive(false);
                            UpdateBagNum();
                        }
                    });
                }
                else
                {
                    // Below quality 6 the equipment sells immediately, one unit, with the same
                    // follow-up as the confirmed path.
                    long gold = SingletonObject<ItemManager>.GetInst().SellItem(m_selectItemElement.packItemInfo, 1);
                    SetItem(m_selectItemElement.packItemInfo);
                    SingletonObject<AvatarDataManager>.GetInst().AddGold(gold);
                    SetSellType(false, false);
                    btn_useOrEquip.SetActive(false);
                    btn_sort.SetActive(true);
                    btn_lock.SetActive(false);
                    UpdateBagNum();
                }
            }
        }
    }

    /// <summary>
    /// Flips IsLocked between 1 and 0 on the selected item and updates both the lock label and the
    /// slot's lock marker. OnClickSell reads this flag to refuse sales.
    /// </summary>
    private void OnClickLock(CButton button)
    {
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if (m_selectItemElement.packItemInfo.IsLocked == 1)
            {
                m_selectItemElement.packItemInfo.IsLocked = 0;
                SetLockText(false);
                m_selectItemElement.SetItemLockState(false);
            }
            else
            {
                m_selectItemElement.packItemInfo.IsLocked = 1;
                SetLockText(true);
                m_selectItemElement.SetItemLockState(true);
            }
        }
    }
    /// <summary>
    /// The label uses bracketed color tags closed by [-]: red text when locked, green when
    /// unlocked.
    /// </summary>
    private void SetLockText(bool locked)
    {
        if (locked)
        {
            btn_lock.Text = "[ff2222]" + Common.GetText(9000040) + "[-]";
        }
        else
        {
            btn_lock.Text = "[22ff22]" + Common.GetText(9000039) + "[-]";
        }
    }

    public override void DoubleClick()
    {
        base.DoubleClick();
        // A double-click is treated as a use of type eDoubleClick, which neither starts the
        // cooldown nor is ignored for items without PressUseTime.
        UseItem((byte)Item_ueResult.eDoubleClick);
    }

    /// <summary>
    /// Equipment (ID prefix 3) is equipped into a computed slot; anything else is used as an item.
    /// Both return quietly when nothing is selected.
    /// </summary>
    public void UseItem(byte byUseType)
    {
        if (m_selectItemElement == null)
        {
            return;
        }
        if (m_selectItemElement.packItemInfo == null)
        {
            return;
        }

        if (m_selectItemElement.packItemInfo.ItemID / 10000000 == 3)
        {
            EquipContent equipContent = HolderManager.m_EquipHolder.GetStaticInfo((int)m_selectItemElement.packItemInfo.ItemID) as EquipContent;
            if (equipContent != null)
            {
                byte equipPos = 0;
                // Maps equipment type to a slot. A type not listed leaves equipPos at 0, which is
                // still passed to DoEquip.
                switch ((eEquipType)equipContent.EquipType)
                {
                    case eEquipType.Head:
                        {
                            equipPos = (byte)eEquipSite.Helmet;
                            break;
                        }
                    case eEquipType.Necklace:
                        {
                            equipPos = (byte)eEquipSite.Necklace;
                            break;
                        }
                    case eEquipType.Ring:
                        {
                            List<ItemData> myEquipList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
                            bool hasLeftRing = false;
                            bool hasRight = false;
                            foreach (ItemData info in myEquipList)
                            {
                                if (info.Pos == (byte)eEquipSite.RingLeft)
                                {
                                    hasLeftRing = true;
                                }
                                if (info.Pos == (byte)eEquipSite.RingRight)
                                {
                                    hasRight = true;
                                }
                            }
                            // Ring slot choice: if the left slot is empty, choose left; if left is
                            // filled and right is empty, choose right; if both are filled,
                            // m_bLeftRingPos picks. For example, with both filled and the flag
                            // false, the ring goes right, and the flag becomes true for the next
                            // ring.
                            if (!hasLeftRing)
                            {
                                equipPos = (byte)eEquipSite.RingLeft;
                            }
                            else if (hasLeftRing && !hasRight)
                            {
                                equipPos = (byte)eEquipSite.RingRight;
                            }
                            else if (m_bLeftRingPos)
                            {
                                equipPos = (byte)eEquipSite.RingLeft;
                            }
                            else
                            {
                                equipPos = (byte)eEquipSite.RingRight;
                            }
                            break;
                        }
                    case eEquipType.Foot:
                        {
                            equipPos = (byte)eEquipSite.Shoe;
                            break;
                        }
                    case eEquipType.Hallows:
                        {
                            equipPos = (byte)eEquipSite.Talisman;
                            break;
                        }
                    case eEquipType.HolidayEquip:
                        {
                            equipPos = (byte)eEquipSite.Holiday;
                            break;
                        }
                    case eEquipType.SpaceEquip:
                        {
                            List<ItemData> myEquipList = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.EquipData;
                            bool hasLeftCross = false;
                            bool hasRight = false;
                            foreach (ItemData info in myEquipList)
                            {
                                if (info.Pos == (byte)eEquipSite.SpaceLeft)
                                {
                                    hasLeftCross = true;
                                }
                                if (info.Pos == (byte)eEquipSite.SpaceRight)
                                {
                                    hasRight = true;
                                }
                            }
                            // Same three-step slot choice as rings, using the SpaceLeft and
                            // SpaceRight slots and m_bLeftCrossPos.
                            if (!hasLeftCross)
                            {
                                equipPos = (byte)eEquipSite.SpaceLeft;
                            }
                            else if (hasLeftCross && !hasRight)
                            {
                                equipPos = (byte)eEquipSite.SpaceRight;
                            }
                            else if (m_bLeftCrossPos)
                            {
                                equipPos = (byte)eEquipSite.SpaceLeft;
                            }
                            else
                            {
                                equipPos = (byte)eEquipSite.SpaceRight;
                            }
                            break;
                        }
                }

                // The alternation flags flip only after DoEquip succeeds, and the selection is
                // cleared so the button layout resets.
                if (SingletonObject<ItemManager>.GetInst().DoEquip(m_selectItemElement.packItemInfo, equipPos) == true)
                {
                    if (equipContent.EquipType == (byte)eEquipType.Ring)
                    {
                        m_bLeftRingPos = !m_bLeftRingPos;
                    }

                    if (equipContent.EquipType == (byte)eEquipType.SpaceEquip)
                    {
                        m_bLeftCrossPos = !m_bLeftCrossPos;
                    }

                    SelectItem(null);
                }
            }
        }
        else
        {
            ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo((int)m_selectItemElement.packItemInfo.ItemID) as ItemContent;
            if (itemContent != null)
            {
                // Held use is ignored for items whose PressUseTime is 0.
                if (byUseType == (byte)Item_ueResult.ePress && itemContent.PressUseTime == 0)
                {
                    return;
                }

                // Sets the held-repeat interval to this item's PressUseTime before any timer is
                // started from it.
                btn_useOrEquip.IntervalTime = itemContent.PressUseTime;
				
                bool success = false;
                // Items with ScriptID 14 ask for confirmation, with ScriptArg shown in the prompt.
                // The early return leaves the deselect and state-reset checks to the dialog
                // callback, which runs them even on Cancel.
                if (itemContent.ScriptID == 14)
                {
                    SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,
                        Common.GetTextS(1400214, itemContent.ScriptArg), delegate(PopFrameMediator.ClickType clickType)
                        {
                            if (clickType == PopFrameMediator.ClickType.clickOk)
                            {
                                success = UeItem(byUseType, itemContent);
                            }
                            if (m_selectItemElement == null || m_selectItemElement.packItemInfo == null || m_selectItemElement.packItemInfo.Num <= 0)
                            {
                                SelectItem(null);
                            }
                            if (!success)
                            {
                                SetUseState(eBagUseState.Use);
                            }
                        });
                    return;
                }
		        else
		        {
			        success = UeItem(byUseType, itemContent);
		        }
					
                // An emptied stack or a lost selection clears the selection.
                if (m_selectItemElement == null || m_selectItemElement.packItemInfo == null || m_selectItemElement.packItemInfo.Num <= 0)
                {
                    SelectItem(null);
                }
					
                // On failure the button goes back to Use; because Update repeats only in Press,
                // this also ends a held-use loop.
                if (!success)
                {
                    SetUseState(eBagUseState.Use);
                }	
            }
        }
    }

    /// <summary>
    /// Consumes one unit through ItemManager and returns whether it was accepted. Only a click use
    /// (eUse) starts the one-second cooldown, and it also shows a tip for press-usable items; held
    /// and double-click uses do not.
    /// </summary>
    private bool UeItem(byte byUseType, ItemContent itemContent)
    {
        bool success = false;
        if (SingletonObject<ItemManager>.GetInst().UseItem(m_selectItemElement.packItemInfo, 1) == true)
        {
            if (byUseType == (byte)Item_ueResult.eUse)
            {
                if ((itemContent.PressUseTime > 0))
                {
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(9000006), Color.green);
                }
                m_useTimer.SetTimer(1f);
            }
            success = true;
        }
        // Redraws the slot whether or not the use succeeded: it is emptied when the stack reached
        // 0, otherwise it is refreshed with the current info.
        if (m_selectItemElement != null)
        {
            if (m_selectItemElement.packItemInfo != null)
            {
                if (m_selectItemElement.packItemInfo.Num <= 0)
                {
                    m_selectItemElement.SetItemElement(0, null);
                }
                else
                {
                    m_selectItemElement.SetItemElement((uint)m_selectItemElement.packItemInfo.ItemID, m_selectItemElement.packItemInfo);
                }
            }
            else
            {
                m_selectItemElement.SetItemElement(0, null);
            }
        }
        // The bag count is refreshed on every call, including failed uses.
        UpdateBagNum();

        return success;
    }

    private void OnClickUse(CButton button)
    {
        // Use and Equip both route to UseItem, which itself decides between equipping and using by
        // the ID prefix. A click while in Press stops the held loop. CD and None do nothing.
        switch (m_useState)
        {
            case eBagUseState.Use:
            case eBagUseState.Equip:
                {
                    UseItem((byte)Item_ueResult.eUse);
                    break;
                }
            case eBagUseState.Press:
                {
                    SetUseState(eBagUseState.Use);
                    break;
                }
        }
    }

    /// <summary>
    /// Acts only at the start of a hold and only in Use, so equipment (Equip) and cooling-down
    /// items never repeat. UseItem runs first because it sets IntervalTime, which the press timer
    /// then reads.
    /// </summary>
    private void OnPressUse(CButton button, bool pressed)
    {
        if (pressed)
        {
            switch (m_useState)
            {
                case eBagUseState.Use:
                    {
                        if (m_selectItemElement == null)
                        {
                            return;
                        }
                        if (m_selectItemElement.packItemInfo == null)
                        {
                            return;
                        }

                        UseItem((byte)Item_ueResult.ePress);
                        SetUseState(eBagUseState.Press);
                        m_pressTimer.SetTimer(btn_useOrEquip.IntervalTime);
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// After the base picks the selection, this sets the button layout: equipment gets sell, lock
    /// and an Equip button; items get sell, lock and a Use button only when ScriptID is nonzero; no
    /// selection restores batch sell and sort.
    /// </summary>
    public override void SelectItem()
    {
        base.SelectItem();
        if (m_selectItemElement != null && m_selectItemElement.packItemInfo != null)
        {
            if (m_selectItemElement.packItemInfo.ItemID / 10000000 == 3)
            {
                SetSellType(false, true);
                btn_sort.SetActive(false);
                btn_lock.SetActive(true);
                btn_useOrEquip.SetActive(true);
                SetUseState(eBagUseState.Equip);
            }
            else if (m_selectItemElement.packItemInfo.ItemID / 10000000 == 4)
            {
                SetSellType(false, true);
                btn_sort.SetActive(false);
                btn_lock.SetActive(true);
                ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo((int)m_selectItemElement.packItemInfo.ItemID) as ItemContent;
                if (itemContent != null)
                {
                    if (itemContent.ScriptID != 0)
                    {
                        btn_useOrEquip.SetActive(true);
                        SetUseState(eBagUseState.Use);
                    }
                    else
                    {
                        btn_useOrEquip.SetActive(false);
                    }
                }

            }
            // Runs for every non-null selection, including prefixes that match neither branch.
            SetLockText(m_selectItemElement.packItemInfo.IsLocked == 1);
        }
        else
        {
            SetSellType(true, true);
            btn_useOrEquip.SetActive(false);
            btn_sort.SetActive(true);
            btn_lock.SetActive(false);
        }
    }

	/// <summary>
	/// Reapplies the fixed labels of the sort and batch-split buttons.
	/// </summary>
	public void ResetLabelLanguage()
	{
		btn_sort.Text = Common.GetText(2000044);
		btn_multiSplit.Text = Common.GetText (3500009);
	}
	
    public override void UpdatePanel()
    {
        base.UpdatePanel();
        // Old tabs are discarded before new ones are created, so repeated calls never stack
        // duplicates.
        m_itemSortComponent.ClearItem();
        m_bagSortList.Clear();
        // Creates one tab per eBagSort value 0 through 6, cast from the loop index.
        for (int i = 0; i < 7; ++i)
        {
            BagSortComponent sortComponet = new BagSortComponent(m_itemSortComponent, "component_item_sort", (eBagSort)i, TabSortCallback);
            m_bagSortList.Add(sortComponet);
        }
        if (m_bagSortList.Count > 0)
        {
            // Switching the first tab on fires TabSortCallback through OnTabStateChange, which
            // loads that category's list.
            m_bagSortList[0].ToggleValue = true;
        }
        m_itemSortComponent.RepositionNow(true);
        SetSellType(true, true);
        btn_useOrEquip.SetActive(false);
        btn_sort.SetActive(true);
        btn_lock.SetActive(false);
        // Set directly rather than through SetUseState, so only the state changes and the button's
        // look stays as it was.
        m_useState = eBagUseState.None;
    }

    /// <summary>
    /// Resets the buttons to the no-selection layout and reloads the list for the current category,
    /// keeping the selected tab.
    /// </summary>
    public void Refresh()
    {
        SetSellType(true, true);
        btn_useOrEquip.SetActive(false);
        btn_sort.SetActive(true);
        btn_lock.SetActive(false);
        m_useState = eBagUseState.None;

        List<ItemData> itemList = GetShowItemList(m_currSort);
        InitItem(itemList, true);
    }

    private void TabSortCallback(eBagSort sort)
    {
        // Stored so that Refresh and OnClickSort reload the same category later.
        m_currSort = sort;
        List<ItemData> itemList = GetShowItemList(sort);
        InitItem(itemList, true);
    }

    public override void Update()
    {
        base.Update();
        // While the cooldown runs, the CD state is reapplied every frame so the countdown text
        // updates. When it expires, the button returns to Use and the timer is released, so this
        // block stops running.
        if (m_useTimer != null && m_useTimer.IsStart())
        {
            if (m_useTimer.IsExpired(false))
            {
                SetUseState(eBagUseState.Use);
                m_useTimer.Release();
            }
            else
            {
                SetUseState(eBagUseState.CD);
            }
        }

        // Each time the press timer reports expiry, the held item is used once more, but only
        // while it is still a selected item (prefix 4) with PressUseTime above 0. Otherwise the
        // loop drops to Use, or to None when the selection is no longer such an item.
        if (m_useState == eBagUseState.Press)
        {
            if (m_pressTimer != null && m_pressTimer.IsExpired(true) == true)
            {
                if (m_selectItemElement != null 
                    && m_selectItemElement.packItemInfo != null 
                    && m_selectItemElement.packItemInfo.ItemID != 0
                    && m_selectItemElement.packItemInfo.ItemID / 10000000 == 4)
                {
                    ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo((int)m_selectItemElement.packItemInfo.ItemID) as ItemContent;
                    if (itemContent != null && itemContent.PressUseTime > 0)
                    {
                        UseItem((byte)Item_ueResult.ePress);
                    }
                    else
                    {
                        SetUseState(eBagUseState.Use);
                    }
                }
                else
                {
                    SetUseState(eBagUseState.None);
                }
            }
        }
    }

    /// <summary>
    /// Stores the state and restyles the button. None and any unlisted state only store the value
    /// and leave the look unchanged.
    /// </summary>
    private void SetUseState(eBagUseState state)
    {
        m_useState = state;
        switch (state)
        {
            case eBagUseState.Use:
                {
                    btn_useOrEquip.Text = Common.GetText(2000039);
                    btn_useOrEquip.SetGrayscale(false);
                    btn_useOrEquip.MySprite.spriteName = "btn_blue2";
                    break;
                }
            case eBagUseState.CD:
                {
                    // Shows the remaining cooldown to one decimal place; for example, 0.46 seconds
                    // left renders as "(0.5)". The button is greyed out while the cooldown runs.
                    btn_useOrEquip.Text = Common.GetText(2000039) + "(" + m_useTimer.GetLeftTime().ToString("f1") + ")";
                    btn_useOrEquip.SetGrayscale(true);
					btn_useOrEquip.MySprite.spriteName = "btn_blue2";
                    break;
                }
            case eBagUseState.Press:
                {
                    btn_useOrEquip.Text = Common.GetText(5800014);
                    // The held-use state uses a red sprite so it stands out from the blue Use and
                    // Equip states.
                    btn_useOrEquip.MySprite.spriteName = "btn_red";
                    btn_useOrEquip.SetGrayscale(false);
                    break;
                }
            case eBagUseState.Equip:
                {
                    btn_useOrEquip.Text = Common.GetText(2000040);
                    btn_useOrEquip.SetGrayscale(false);
                    btn_useOrEquip.MySprite.spriteName = "btn_blue2";
                    break;
                }
            default:
                break;
        }
    }

    public override void Close()
    {
        // Each tab is closed before the list is cleared so its toggle is released, and the base
        // closes last, after the tab items are removed.
        for (int i = 0; i < m_bagSortList.Count; ++i)
        {
            m_bagSortList[i].Close();
        }
        m_bagSortList.Clear();
        m_itemSortComponent.ClearItem();
        base.Close();
    }

    /// <summary>
    /// Item source used by the tab callback and Refresh; it delegates to ItemManager for the given
    /// category.
    /// </summary>
    protected override List<ItemData> GetShowItemList(eBagSort sort)
    {
        return SingletonObject<ItemManager>.GetInst().GetShowItemList(sort);
    }
}
