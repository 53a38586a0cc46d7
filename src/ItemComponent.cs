/*
 * Builds and refreshes one row of up to four inventory cells inside a dynamically added panel, and
 * drives each cell's visuals and input. ItemComponent creates the row panel, wraps each slot in an
 * ItemElement and passes row data to SetItemElement. SetItemElement picks an equipment or
 * consumable display path from the item ID, then loads the icon, quality frame, stars, gem socket
 * and cooldown overlay. ItemElement passes clicks, double clicks and toggle changes to a BaseBag,
 * and opens or closes the item tip mediators on press. A static list of gameDataStr keys, shared
 * by every cell, records which items carry the select lock, so the mark follows the item when rows
 * are rebound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One visual row: its cells share dyPanel and carry the same Row value, while Vertial gives each
/// cell's column from 0 to 3.
/// </summary>
public class ItemComponent
{
    private CDynamicComponent dynamicCom;
    /// <summary>
    /// Fixed at four slots. The constructor and SetItemInfo walk this length, and SetItem ignores
    /// any rowPos outside 0 to 3.
    /// </summary>
    public ItemElement[] itemList = new ItemElement[4];
    public CPanel dyPanel;
    private List<ItemData> lineItem;
    public int Row;

    /// <summary>
    /// Adds a new row panel from the dynamic component and creates one ItemElement per slot. Each
    /// element gets index i + 1, so its controls are looked up by the suffixes 1 to 4. With no
    /// lineItem every slot is built empty. Otherwise only the first lineItem.Count slots are
    /// created, and any later entries in itemList stay null.
    /// </summary>
    public ItemComponent(BaseMediator parentMediator, UIScrollView scrollview, BaseBag parentPanel, CDynamicComponent dynamic, List<ItemData> lineItem = null, int index = 0, bool isRecuit = false, bool allowDrag = false)
    {
        dynamicCom = dynamic;
        this.lineItem = lineItem;
        dyPanel = dynamic.AddItem("component_item", true);
        Row = index;
        if (lineItem == null)
        {
            for (int i = 0; i < itemList.Length; i++)
			{
                itemList[i] = new ItemElement(parentMediator, scrollview, parentPanel, dyPanel, null, i + 1, isRecuit, allowDrag);
                itemList[i].Row = Row; 
                itemList[i].Vertial = i;
                // ID 0 with no data takes the empty-slot path in SetItemElement, which hides the
                // icon group and disables the collider.
                itemList[i].SetItemElement(0);
			}
        }
        else
        {
            for (int i = 0; i < itemList.Length; i++)
            {
                if (i >= lineItem.Count) break;
                itemList[i] = new ItemElement(parentMediator, scrollview, parentPanel, dyPanel, lineItem[i], i + 1, isRecuit, allowDrag);
                itemList[i].Row = Row;
                itemList[i].Vertial = i;
                if (lineItem != null)
                {
                    if (lineItem[i] != null)
                    {//有位置有物品
                        itemList[i].SetItemElement((uint)lineItem[i].ItemID, lineItem[i]);
                    }
                    else
                    {//有位置无物品
                        itemList[i].SetItemElement(0);
                    }
                }
            }
        }
    }

    public void SetActive(bool bSetActive)
    {
        if (dyPanel != null)
            dyPanel.SetActive(bSetActive);
    }

    /// <summary>
    /// Rebinds an existing row to new data without creating panels; PackScrollView uses this to
    /// reuse rows while scrolling. It reads lineItem[i] for every slot, so lineItem is expected to
    /// hold at least four entries, as rows built by PackScrollView.AddItem do.
    /// </summary>
    public void SetItemInfo(List<ItemData> lineItem, int row)
    {
        if (itemList != null)
        {
            this.lineItem = lineItem;
            Row = row;
            for (int i = 0; i < itemList.Length; i++)
            {
                if (lineItem[i] != null)
                {
                    itemList[i].SetItemElement((uint)lineItem[i].ItemID, lineItem[i]);
                }
                else
                { 
                    itemList[i].SetItemElement(0);
                }
                itemList[i].Row = row;
                itemList[i].Vertial = i;
            }
        }
    }

    /// <summary>
    /// Updates a single cell by column. Null data clears that cell.
    /// </summary>
    public void SetItem(ItemData data, int rowPos)
    {
        if (rowPos >= 4 || rowPos < 0) return;
        if (data != null)
        {//新的物品放到当前位置
            itemList[rowPos].SetItemElement((uint)data.ItemID, data);
        }
        else
        {//没有物品
            itemList[rowPos].SetItemElement(0);
        }
    }

    public void SetPosition(Vector3 p)
    {
        if (dyPanel == null) return;
        dyPanel.ElementObj.transform.localPosition = p;
    }

    /// <summary>
    /// Returns Vector3.zero when there is no panel. PackScrollView sorts its rows by this y value.
    /// </summary>
    public Vector3 GetPosition()
    {
        if (dyPanel == null) return Vector3.zero;
        return dyPanel.ElementObj.transform.localPosition;
    }

    /// <summary>
    /// Unlike the two position accessors, this reads dyPanel without a null check.
    /// </summary>
    public Transform GetTransform()
    {
        return dyPanel.ElementObj.transform;
    }

    public ItemElement[] ItemList { get { return this.itemList; } }

    //-------------------------------------------------------------
}
/// <summary>
/// One inventory cell, bound to the controls of its row panel whose names end in its index.
/// </summary>
public class ItemElement
{
	private BaseBag packMediator;
    public CPanel dyPanel;
    public CCheckbox itemCheckBox;
    public CLabel itemNumber;
    public CSprite itemCheckMark;//框
    public CSprite itemquality;//品质
    public CSprite itemNew;
    public CUITexture itemTexture;//图标
    public CUITexture itemqualitybg;//圆角
    private CUITexture tex_jewel;//宝石
    private CSprite spr_hole;//插孔
    private CSprite spr_locked;//背包锁
    private CSprite[] SpecialStars;//特殊星星
    private CSprite spr_isMax;//满阶绿光
    private UISpriteAnimation sprAnimation;
    private CSprite spr_selectLock;//右下角锁
    private CSprite spr_cd;//冷却
    public GameObject fullObject;
    public GameObject newObject;//new
    public UIButtonScale buttonScale;  
	public UIPlaySound playSound;
    public int m_index;
    public uint itemID;
    public eItemType itemType;
    public ItemData packItemInfo;
    private BoxCollider m_boxCollider;
	private BaseMediator m_parentMediator;
    private bool m_bInBag;
    public int Row;
    public int Vertial;
    /// <summary>
    /// Time.time of the last accepted single click, compared against by OnItemClick to detect a
    /// double click.
    /// </summary>
    private float m_lastClickTime;
    /// <summary>
    /// Set to DEFINE.DEFUALT_ITEM_ICON_PATH whenever SetItemElement handles a non-empty item.
    /// </summary>
    public string path = string.Empty;
    //----------------------------------------
    public ItemElement(BaseMediator parentMediator, UIScrollView scrollview, BaseBag parentPanel, CPanel panel, ItemData packItem, int index, bool inBag, bool allowDrag)
    {        
		m_parentMediator = parentMediator;
        dyPanel = panel;
        m_bInBag = inBag;
        if (packItem != null)
        {
            itemID = (uint)packItem.ItemID;
        }
        packItemInfo = packItem;
        m_index = index;
        // Every control is found by a type prefix plus the cell index. For example, index 2 looks
        // up "(Toggle)item2" and "(Sprite)star2_1" to "(Sprite)star2_5". The panel must provide
        // each of them, because most results are used without a null check.
        itemCheckBox = panel.GetElementBase("(Toggle)item" + index, true) as CCheckbox;
        UIDragScrollView scrollView = itemCheckBox.ElementObj.GetComponent<UIDragScrollView>();
        if (null == scrollView)
        {
            // A UIDragScrollView is added when missing, so that dragging on a cell moves the given
            // scroll view.
            scrollView = itemCheckBox.ElementObj.AddComponent<UIDragScrollView>();
        }
        scrollView.scrollView = scrollview;

        itemCheckMark = panel.GetElementBase("(Sprite)itemcheckmark" + index, true) as CSprite;
        itemquality = panel.GetElementBase("(Sprite)itemqualityfloor" + index, true) as CSprite;
        itemNew = panel.GetElementBase("(Sprite)newtips" + index, true) as CSprite;
        itemTexture = panel.GetElementBase("(Texture)itemicon" + index, true) as CUITexture;
        itemqualitybg = panel.GetElementBase("(Texture)itemqualitybg" + index, true) as CUITexture;
        tex_jewel = panel.GetElementBase("(Texture)jewel" + index, true) as CUITexture;
        spr_hole = panel.GetElementBase("(Sprite)hole" + index, true) as CSprite;
        spr_cd = panel.GetElementBase("(Sprite)itemcd" + index, true) as CSprite;
		spr_cd.SetActive(false);

        spr_selectLock = panel.GetElementBase("(Sprite)select" + index, true) as CSprite;
        spr_selectLock.SetActive(false);

        spr_locked = panel.GetElementBase("(Sprite)lock" + index, true) as CSprite;
        spr_locked.SetActive(false);
        

        spr_isMax = panel.GetElementBase("(Sprite)animation" + index, true) as CSprite;
        sprAnimation = spr_isMax.ElementObj.GetComponent<UISpriteAnimation>();

        // newObject and fullObject are the parents of the new-tip sprite and the icon texture, so
        // toggling them shows or hides each whole group.
        newObject = itemNew.ElementObj.transform.parent.gameObject;

        buttonScale = itemCheckBox.ElementObj.GetComponent<UIButtonScale>();
		
        playSound = itemCheckBox.ElementObj.GetComponent<UIPlaySound>();
		
        itemNumber = panel.GetElementBase("(Label)itemnumber" + index, true) as CLabel;
        itemNumber.MyLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
        fullObject = itemTexture.ElementObj.transform.parent.gameObject;
        fullObject.SetActive(false);
        //设置点击事件
        itemCheckBox.SetClickDelegate(OnItemClick, 0u);
        //设置按下事件
        itemCheckBox.SetStateChange(OnItemChange, eToggleGroup.Item, 0u);
        
        itemCheckBox.SetDurationPressDelegate(OnItemPress);
        //设置点击的间隔时间
        itemCheckBox.IntervalTime = 10000;

        itemCheckBox.PressTime = 0.2f;

        //初始化状态为不选中
        SetChecked(false);
        packMediator = parentPanel;
        // May be null; every later use of the collider is guarded.
        m_boxCollider = itemCheckBox.ElementObj.GetComponent<BoxCollider>();

        SpecialStars = new CSprite[5];
        //特殊的显示
        for (int i = 0; i < 5; i++)
        {
            SpecialStars[i] = panel.GetElementBase("(Sprite)star" + index + "_" + (i + 1), true) as CSprite;
            SpecialStars[i].SetActive(false);
        }
    }

    /// <summary>
    /// Shared by every ItemElement. Holds the gameDataStr keys of select-locked items, so the mark
    /// is tied to the item rather than to whichever cell currently shows it.
    /// </summary>
    public static List<string> LockItemGameStr = new List<string>();
	
    public bool IsInBag
    {
        get { return m_bInBag; }
    }
    /// <summary>
    /// 对于Item结点的显示赋值 
    /// </summary>
    public void SetItemElement(uint ID, ItemData packItem = null)
    {
        // The ID divided by 10,000,000 chooses the display path. For example, 30000123 gives 3
        // (static data from m_EquipHolder) and 40000456 gives 4 (static data from m_ItemHolder).
        // Any other result leaves hasIcon false, so no icon is shown.
        itemID = ID;
        uint sort = itemID/10000000 ;
        ItemContent itemStatic = null;
        EquipContent equipStatic = null;
        string icon = string.Empty;
        byte quality = 0;
        bool hasIcon = false;
        if (itemTexture != null)
        {
            // Clears any material left on the icon by the item this cell showed before.
            itemTexture.Material = null;
        }
        packItemInfo = packItem;
		// Missing data, ID 0 or a count of 0 all mean an empty slot. Every overlay is hidden, the
		// check state is cleared and the collider is disabled so the slot takes no clicks, then
		// the method returns early.
		if ((packItemInfo == null) || (packItemInfo.ItemID == 0 || packItemInfo.Num == 0))
        {
            //清除图标，使文字不显示
            itemquality.SetSprite(DEFINE.EQUIP_QULITY_ITEM_FROOL[0] , false);
            itemNumber.Text = string.Empty;
            SetChecked(false);
            newObject.SetActive(false);
            itemTexture.SetActive(false);
            itemqualitybg.SetActive(false);
            spr_hole.SetActive(false);
            tex_jewel.SetActive(false);
            spr_cd.SetActive(false);
            spr_locked.SetActive(false);
            spr_isMax.SetActive(false);
            if (m_boxCollider != null)
            {
                m_boxCollider.enabled = false;
            }

            spr_selectLock.SetActive(false);

            for (int i = 0; i < 5; i++ )
            {
                SpecialStars[i].SetActive(false);
            }
            return;
        }

        // IsLocked 1 shows the bag lock sprite; any other value hides it.
        SetItemLockState(packItemInfo.IsLocked == 1);
        if (m_boxCollider != null)
        {
            m_boxCollider.enabled = true;
        }
		
		if (sort == 3u)//装备
        {
            equipStatic = HolderManager.m_EquipHolder.GetStaticInfo( itemID );
            if( equipStatic != null )
			{
                itemType = eItemType.None;
                icon = equipStatic.ModelLoader.Icon;
                quality = packItemInfo.Quality;
                hasIcon = true;
                // The level text turns red when the equipment's use level is above the current
                // avatar's level.
                if (equipStatic.UseLevel > SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level)
                {
                    itemNumber.SetColor(Color.red);
                }
                else
                {
                    itemNumber.SetColor(Color.white);
                }

                // Equipment type 7 shows one star per CrossStar point, up to five, in place of the
                // level text. For CrossStar 3, stars 1 to 3 show and stars 4 and 5 hide. The
                // parent UIGrid is then repositioned so the visible stars are laid out again.
                if (equipStatic.EquipType == 7)
                {
                    itemNumber.Text = string.Empty;

                    //最多五颗星
                    for (int i = 0; i < 5; i++)
                    {
                        if (i < equipStatic.CrossStar)
                        {
                            SpecialStars[i].SetActive(true);
                        }
                        else
                        {
                            SpecialStars[i].SetActive(false);
                        }
                    }

                    SpecialStars[0].ElementObj.transform.parent.GetComponent<UIGrid>().Reposition();
                }
                else
                {
                    itemNumber.Text = "Lv." + packItemInfo.EquipLevel;

                    for (int i = 0; i < 5; i++)
                    {
                        SpecialStars[i].SetActive(false);
                    }
                }
			}
                // The socket, cooldown, select-lock and glow steps below run for any
                // equipment-path ID, even when no static entry was found. A nonzero HasHole with a
                // gem ID whose static entry exists shows the gem icon. With gem ID 0 it shows an
                // empty socket instead.
                byte state = packItemInfo.HasHole;
                if (state != 0)
                {
                    int jewelitemId = packItemInfo.JewelID;
                    if (jewelitemId != 0)
                    {
                        ItemContent tempstatic = HolderManager.m_ItemHolder.GetStaticInfo(jewelitemId);
                        if (tempstatic != null)
                        {
                            tex_jewel.SetActive(true);
                            spr_hole.SetActive(false);
                            UITool.LoadIconTexture(tex_jewel, tempstatic.m_icon, eResType.ItemOrEquip, null, true);
                        }
                    }
                    else
                    {
                        tex_jewel.SetActive(false);
                        spr_hole.SetActive(true);
                    }
                }
                else
                {
                    tex_jewel.SetActive(false);
                    spr_hole.SetActive(false);
                }
                spr_cd.SetActive(false);

                // Read from the shared lock list, so a reused cell shows the mark only for the
                // item that was actually locked.
                if (IsSelectLock() == true)
                {
                    spr_selectLock.SetActive(true);
                }
                else
                {
                    spr_selectLock.SetActive(false);
                }

                // On equipment, IsSpecial values 1, 2 and 3 all use the maxeffect animation at 142
                // by 142.
                if (packItemInfo.IsSpecial == 1 || packItemInfo.IsSpecial == 2 || packItemInfo.IsSpecial == 3)
                {
                    spr_isMax.SetActive(true);
                    sprAnimation.namePrefix = "maxeffect";
                    spr_isMax.SetWidthHeight(142, 142);
                }
                else
                {
                    spr_isMax.SetActive(false);
                }
        }
        else if (sort == 4u)//道具
        {  
            tex_jewel.SetActive(false);
            spr_hole.SetActive(false); 
          itemStatic = HolderManager.m_ItemHolder.GetStaticInfo( itemID );
            if (itemStatic != null)
            {
                itemType = (eItemType)itemStatic.Sort;
                icon = itemStatic.m_icon;
                quality = itemStatic.Quality;
                hasIcon = true;
                // Binding an item whose static entry has IsAllowed false sets the avatar's
                // IsAccountLocked flag to 1 as a side effect.
                if (!itemStatic.IsAllowed)
                {
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.IsAccountLocked = 1;
                }
            }
            itemNumber.SetColor( Color.white );
            itemNumber.Text = packItemInfo.Num.ToString();
            // The cooldown overlay appears only in the battle state. Its fill is CD / 30, so CD 15
            // fills half of it and CD 30 fills it completely.
            if (packItemInfo.CD > 0f && SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
            {
                spr_cd.SetActive(true);
                spr_cd.SetFillAmount(packItemInfo.CD / 30f);
            }
            else
            {
                spr_cd.SetActive(false);
            }

            for (int i = 0; i < 5; i++)
            {
                SpecialStars[i].SetActive(false);
            }
            
            if (itemStatic != null)
            {
                //如果是宠物碎片或道具套装，标示出来
                if (itemStatic.Sort == 12)
                {
                    // For Sort 12 items, IsSpecial 2 uses maxeffect at 142 by 142 and IsSpecial 3
                    // uses supereffect at 159 by 159. Any other value hides the glow.
                    if (packItemInfo.IsSpecial == 2)
                    {
                        sprAnimation.namePrefix = "maxeffect";
                        spr_isMax.SetWidthHeight(142, 142);

                        spr_isMax.SetActive(true);
                    }
                    else if (packItemInfo.IsSpecial == 3)
                    {
                        sprAnimation.namePrefix = "supereffect";
                        spr_isMax.SetWidthHeight(159, 159);

                        spr_isMax.SetActive(true);
                    }
                    else
                    {
                        spr_isMax.SetActive(false);
                    }
                }
                else
                {
                    spr_isMax.SetActive(false);
                }
            }
        }
       
        path = DEFINE.DEFUALT_ITEM_ICON_PATH;
        newObject.SetActive(false);
        // hasIcon is set only when static data was found. An unknown ID therefore keeps the icon
        // group hidden and the toggle disabled, even though the collider was enabled above.
        if (!hasIcon)
        {
            fullObject.SetActive(false);
           ElabelToggle(false);
        }
        else
        {
			fullObject.SetActive(true);
			ElabelToggle(true);
			
            //品质框图标
            string icon1 = "floor_card_copper3";
            // quality - 1 is clamped into the table's range. Quality 0 or 1 gives entry 0, quality
            // 3 gives entry 2, and a quality past the table's end gives its last entry. The floor
            // table below uses the same rule, clamped to its own length.
            int pos = 0;
            pos = quality-1;				
            if(pos >= DEFINE.EQUIP_QULITY_ITEM_ICON.Length)
            {
                pos = DEFINE.EQUIP_QULITY_ITEM_ICON.Length-1;
            }            
            if(pos<=0)
            {
                pos = 0;
            }
            icon1 = DEFINE.EQUIP_QULITY_ITEM_ICON[pos];

            itemqualitybg.SetActive(true);
            //装备、道具、灵石图标
            UITool.LoadIconTexture(itemTexture, icon, eResType.ItemOrEquip, null, true);
            itemTexture.SetActive(true);
            UITool.LoadIconTexture(itemqualitybg, icon1, eResType.Public, null, false);
            //品质衬底
            int num = quality - 1;
            if (num >= DEFINE.EQUIP_QULITY_ITEM_FROOL.Length)
            {
                num = DEFINE.EQUIP_QULITY_ITEM_FROOL.Length - 1;
            }            
            if (num <= 0)
            {
                num = 0;
            }
			
            string _path = DEFINE.EQUIP_QULITY_ITEM_FROOL[num];
            itemquality.SetSprite(_path ,false);            
			
            // The new-tip group was hidden above and is shown again only for items flagged IsNew.
            if (packItemInfo.IsNew)
            {
                newObject.SetActive(true);
            }
            else
            {
                newObject.SetActive(false);
            }
        }
    }

    //设置是否启用碰撞事件
    public void ElabelEvent(bool bEnable)
    {
        // Only switches the checkbox collider. Unlike ElabelToggle, it leaves the check mark,
        // press scale and click sound as they are.
        if (itemCheckBox != null)
        {
            itemCheckBox.EnalbeCollider = bEnable;
        }
    }
    
    //设置背景图片上的文字是否可用
    public void ElabelToggle(bool bEnable)
    {
        // Disabling hides the check mark at once by setting its alpha to 0, and turns off the
        // press scale and click sound. Enabling does not restore that alpha; SetChecked controls
        // it.
        if (itemCheckBox != null)
        {
            itemCheckBox.Enable = bEnable;
            if (!bEnable)
            {
                itemCheckMark.SetAlpha(0f);
            }
            if (buttonScale != null)
            {
                buttonScale.enabled = bEnable;
            }
            if (playSound != null)
            {
                playSound.enabled = bEnable;
            }
        }
    }

    public void ResetItem()
    {
        // Drops the binding, tells the bag that nothing is selected and returns the quality floor
        // to its first entry.
        itemID = 0u;
		packItemInfo = null;
        fullObject.SetActive(false);
        spr_locked.SetActive(false);
        spr_isMax.SetActive(false);
		if(packMediator != null)
		{
			packMediator.SelectItem(null);
		}
        itemquality.SetSprite(DEFINE.EQUIP_QULITY_ITEM_FROOL[0], false);
        for (int i = 0; i < 5; i++)
        {
            SpecialStars[i].SetActive(false);
        }
    }

    //点击的背包事件
    void OnItemClick(CCheckbox chechbox)
    {
        // Clicks on empty cells are ignored.
        if (chechbox == null) return;
        if (itemID == 0u) return;
        if (packItemInfo == null) return;

        //если двойное нажатие с интервалом от 0.3 и меньше, то окуодим, что это было двойное нажатие
        if ((Time.time - m_lastClickTime) <= 0.3f * Common.TimeScale)
        {
            // A click within 0.3 * Common.TimeScale seconds of the recorded click counts as a
            // double click. The time is not updated on that path, so later quick clicks are still
            // measured from the same earlier click.
            if (packMediator != null)
            {
                packMediator.DoubleClick();
            }

            return;
        }

        // A single click records its time, checks the cell, clears the item's new flag and reports
        // this cell to the bag as the selection.
        m_lastClickTime = Time.time;
        SetChecked(true);
        packItemInfo.IsNew = false;
        newObject.SetActive(false);

        if (packMediator != null)
        {
            packMediator.SelectItem(this);
        }
    }
    //点击的背包事件
    void OnItemChange(CCheckbox chechbox, bool state)
    {
        if (chechbox == null) return;
        // Losing the checked state closes all three item tip views. Gaining it clears the new
        // flag, whose data may be null here, so it is guarded.
        if (!state)
        {
            SetChecked(false);
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
        else
        {
            SetChecked(true);
            if (packItemInfo != null)
            {
                packItemInfo.IsNew = false;
            }
            newObject.SetActive(false);
		}
    }

    public void SetChecked(bool bChecked)
    {
        // Either way the check mark's alpha tweens over 0.12 seconds with ease-out, to 1 or 0, and
        // the checkbox state is set to match.
        if (bChecked)
        {
            TweenAlpha alpha = TweenAlpha.Begin(itemCheckMark.ElementObj, 0.12f, 1);
            alpha.method = UITweener.Method.EaseOut;
            itemCheckBox.IsChecked = true;
        }
        else
        {
            TweenAlpha alpha = TweenAlpha.Begin(itemCheckMark.ElementObj, 0.12f, 0.0f);
            alpha.method = UITweener.Method.EaseOut;
            itemCheckBox.IsChecked = false;
        }
    }

    #region 有问题的代码
    void OnItemPress(CCheckbox button, bool pressed)
    {
        // A press opens the item tip through ItemTipMediator with the current data, which is null
        // for an empty cell. A release closes all three tip views, as OnItemChange does when
        // unchecked.
        if (pressed)
        {
            if (packItemInfo != null)
            {
                packItemInfo.IsNew = false;
                newObject.SetActive(false);
            }
            SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(packItemInfo, true, 0);
        }
        else
        {
            SingletonObject<ItemTipMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
            SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        }
    }
    #endregion

    public void SetItemLockState( bool locked )
    {
        spr_locked.SetActive(locked);
    }

    /// <summary>
    /// Closes the tip views, unchecks the cell and disables its collider. The collider stays off
    /// until SetItemElement binds a non-empty item again.
    /// </summary>
    void OnClickEquipMove()
    {
		SingletonObject<ItemTipMediator>.GetInst().Close(null);
        SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
        SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
        SetChecked(false);
        if (m_boxCollider != null)
        {
            m_boxCollider.enabled = false;
        }
    }

    /// <summary>
    /// Shows or hides the select-lock mark and records the choice by gameDataStr in the shared
    /// list. The Contains checks keep each key in the list at most once. With no bound data, only
    /// the sprite changes.
    /// </summary>
    public void SetSetectLock(bool select)
    {
        spr_selectLock.SetActive(select);

        if (packItemInfo != null)
        {
            if (select == true)
            {
                if (LockItemGameStr.Contains(packItemInfo.gameDataStr) == false)
                {
                    LockItemGameStr.Add(packItemInfo.gameDataStr);
                }
            }
            else
            {
                if (LockItemGameStr.Contains(packItemInfo.gameDataStr) == true)
                {
                    LockItemGameStr.Remove(packItemInfo.gameDataStr);
                }
            }
        }
    }

    public bool IsSelectLock()
    {
        if (packItemInfo != null)
        {
            if (LockItemGameStr.Contains(packItemInfo.gameDataStr) == true)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Empties the shared list, so no item shows the lock mark the next time its cell is bound.
    /// </summary>
    public static void ClearSelectLock()
    {
        LockItemGameStr.Clear();
    }
}
