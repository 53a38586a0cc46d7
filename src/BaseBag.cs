/*
 * Drives a scrolling bag grid whose rows each hold four items, for concrete bags that supply the
 * item list through GetShowItemList. Init wires the panel's dynamic component, scroll bar and
 * PackScrollView, then InitItem sorts the items, groups them into rows of four and binds between
 * five and seven visible row components. After repositioning, the scroll view receives every
 * component and the full row list. SetItem, RemoveItem and ReplaceItem change single slots in
 * place, and the PackScrollView and the item-count label are kept in step after each change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BaseBag
{
	protected List<ItemComponent> itemComponentList = new List<ItemComponent>();

	/// <summary>
	/// Row limits for visible components; they match the 7 and 5 that InitTabItem computes with.
	/// </summary>
	protected const int maxComponent = 7;

	protected const int minComponent = 5;

	protected ItemElement m_selectItemElement;

	protected BaseMediator m_parentMediator;

	protected CDynamicComponent itemComponent;

	protected PackScrollView packScrollView;

	protected GameObject scrollViewObject;

	protected CScrollBar packScrollBar;

	private bool m_bAllowDrag;

	private CLabel lab_bagNum;

	protected eBagSort m_currSort;

	/// <summary>
	/// Blank rows shown when fewer than five real rows exist; Init fills indices 0 to 4.
	/// </summary>
	protected List<List<ItemData>> emptyItemGroup = new List<List<ItemData>>();

	protected List<List<ItemData>> allItemGroup = new List<List<ItemData>>();

	protected const int row = 4;

	public virtual void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
	{
		m_parentMediator = parentMediator;
		m_bAllowDrag = allowDrag;
		// The element names include a type prefix in parentheses; Update relies on such names to
		// tell bag widgets from other clicks.
		itemComponent = panel.GetElementBase("(DynamicComponent)packitem", true) as CDynamicComponent;
		packScrollBar = panel.GetElementBase("(ScrollBar)packviewbar", true) as CScrollBar;
		// A subclass may assign scrollViewObject before calling Init; otherwise it is the dynamic
		// component's parent.
		if (scrollViewObject == null)
		{
			scrollViewObject = itemComponent.ElementObj.transform.parent.gameObject;
		}
		packScrollView = scrollViewObject.GetComponent<PackScrollView>();
		// Configuration and the drag-finish hook are applied only when the component is first
		// added, so a second Init keeps the earlier settings.
		if (packScrollView == null)
		{
			packScrollView = scrollViewObject.AddComponent<PackScrollView>();
			packScrollView.movement = UIScrollView.Movement.Vertical;
			packScrollView.showScrollBars = UIScrollView.ShowCondition.OnlyIfNeeded;
			packScrollView.scrollBar = packScrollBar.MyScrollBar;
			packScrollView.DynamicComponent = itemComponent.ElementObj.transform;
			packScrollView.BarAlpha = 0f;
			packScrollView.onDragFinished = OnDragFinish;
		}
		Transform transform = itemComponent.ElementObj.transform.parent.parent.Find("packTouch");
		if (transform != null)
		{
			UIDragScrollView component = transform.GetComponent<UIDragScrollView>();
			if (component != null)
			{
				component.scrollView = packScrollView;
			}
		}
		List<ItemData> list = new List<ItemData>();
		for (int i = 0; i < 4; i++)
		{
			ItemData item = new ItemData(string.Empty);
			list.Add(item);
		}
		// Five entries (0 to 4) all reference the same four-blank list, enough for InitTabItem,
		// which reads this only when fewer than five real rows exist.
		for (int j = 0; j <= 4; j++)
		{
			emptyItemGroup.Add(list);
		}
		lab_bagNum = panel.GetElementBase("(Label)itemnum", false) as CLabel;
	}

	protected void ReleaseItem()
	{
		if (itemComponent != null)
		{
			itemComponent.ClearItem();
			itemComponentList.Clear();
		}
	}

	public void SelectItem(ItemElement element)
	{
		if (m_selectItemElement != null)
		{
			m_selectItemElement.SetChecked(false);
		}
		m_selectItemElement = element;
		if (m_selectItemElement != null)
		{
			m_selectItemElement.SetChecked(true);
		}
		// Runs after the checked state is updated, so overrides see the new m_selectItemElement,
		// which may be null.
		SelectItem();
	}

	public virtual void SelectItem()
	{
	}

	public virtual void UpdatePanel()
	{
		if (packScrollView != null)
		{
			packScrollView.movement = UIScrollView.Movement.Vertical;
		}
		itemComponentList.Clear();
		itemComponent.ClearItem();
		// Creates five rows with no data, the minimum grid height.
		for (int i = 0; i < 5; i++)
		{
			ItemComponent item = new ItemComponent(m_parentMediator, packScrollView, this, itemComponent, null, i, isRecuit: true, m_bAllowDrag);
			itemComponentList.Add(item);
		}
		itemComponent.RepositionNow(instant: true);
		UpdateBagNum();
	}

	public void InitItem(List<ItemData> itemList, bool sort = true)
	{
		if (sort)
		{
			itemList.Sort(CompareItem);
		}
		allItemGroup = ItemListCompile(itemList);
		InitTabItem(allItemGroup);
	}

	protected int CompareItem(ItemData a, ItemData b)
	{
		int itemID = a.ItemID;
		int otherItemID = b.ItemID;
		// The category is the ID's top digits: 30000012 gives 3 and 40000500 gives 4.
		int num = itemID / 10000000;
		int otherSort = otherItemID / 10000000;
		// Category 3 sorts before category 4, and two category-4 items sort by ascending ID.
		if (num == 3 && otherSort == 4)
		{
			return -1;
		}
		if (otherSort == 3 && num == 4)
		{
			return 1;
		}
		if (num == 4 && otherSort == 4)
		{
			return itemID.CompareTo(otherItemID);
		}
		// Otherwise higher quality comes first, then the larger ID % 10000; for example 40000123
		// versus 30000045 compares 123 and 45 only if qualities tie.
		byte quality = a.Quality;
		byte otherQuality = b.Quality;
		if (quality > otherQuality)
		{
			return -1;
		}
		if (quality < otherQuality)
		{
			return 1;
		}
		if (itemID % 10000 > otherItemID % 10000)
		{
			return -1;
		}
		if (itemID % 10000 < otherItemID % 10000)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Splits the list into rows of four and pads the last row with nulls; 10 items give rows 0-3,
	/// 4-7 and 8-9 plus two nulls, and an empty list gives no rows.
	/// </summary>
	protected List<List<ItemData>> ItemListCompile(List<ItemData> compileList)
	{
		List<List<ItemData>> list = new List<List<ItemData>>();
		int count = compileList.Count;
		int num = 0;
		int rowCount = (int)(count / 4);
		if (count % 4 > 0)
		{
			rowCount++;
		}
		int startIndex = 0;
		int takeCount = 0;
		while (num < rowCount)
		{
			startIndex = num * 4;
			takeCount = 4;
			if (startIndex >= count)
			{
				startIndex = count - 1;
			}
			if (count - startIndex < takeCount)
			{
				takeCount = count - startIndex;
				if (takeCount <= 0)
				{
					takeCount = 0;
				}
			}
			List<ItemData> rowItems = compileList.GetRange(startIndex, takeCount);
			if (rowItems.Count < 4)
			{
				int slotCount = rowItems.Count;
				if (slotCount <= 0)
				{
					slotCount = 0;
				}
				while (slotCount < 4)
				{
					ItemData item = null;
					rowItems.Add(item);
					slotCount++;
				}
			}
			list.Add(rowItems);
			num++;
		}
		return list;
	}

	public void InitTabItem(List<List<ItemData>> itemGroup)
	{
		ItemComponent itemComponent = null;
		// num caps real rows at 7 and rowsToShow is at least 5; 3 rows give num 3 and rowsToShow
		// 5, so rows 3 and 4 are blank.
		int num = ((itemGroup.Count < 7) ? itemGroup.Count : 7);
		int rowsToShow = ((num >= 5) ? num : 5);
		GameObject parentObj = null;
		// Detaching and then reattaching every row in list order makes the sibling order under the
		// grid match itemComponentList, because a reparented transform becomes the last child.
		for (int i = 0; i < itemComponentList.Count; i++)
		{
			parentObj = itemComponentList[i].dyPanel.ParentObj;
			itemComponentList[i].dyPanel.ElementObj.transform.parent = null;
		}
		for (int j = 0; j < itemComponentList.Count; j++)
		{
			itemComponentList[j].dyPanel.ElementObj.transform.parent = parentObj.transform;
		}
		for (int k = 0; k < rowsToShow; k++)
		{
			List<ItemData> list = null;
			if (k >= num)
			{
				list = emptyItemGroup[k];
			}
			else
			{
				list = itemGroup[k];
			}
			// Existing components are reused and rebound; only missing rows are created.
			if (k < itemComponentList.Count)
			{
				itemComponent = itemComponentList[k];
				itemComponent.SetActive(bSetActive: true);
				itemComponent.SetItemInfo(list, k);
				continue;
			}
			itemComponent = new ItemComponent(m_parentMediator, packScrollView, this, this.itemComponent, list, k, isRecuit: true, m_bAllowDrag);
			itemComponentList.Add(itemComponent);
		}
		// Components beyond rowsToShow are hidden rather than destroyed, so they can be reused
		// later.
		for (int l = rowsToShow; l < itemComponentList.Count; l++)
		{
			itemComponentList[l].SetActive(bSetActive: false);
		}
		// The scroll view is initialized only once the grid has finished laying out the rows.
		this.itemComponent.CDynamicUIGrid.onReposition = OnRepositionFinish;
		this.itemComponent.RepositionNow(instant: true);
	}

	private void OnRepositionFinish()
	{
		if (packScrollView != null)
		{
			if (packScrollView != null)
			{
				// Springs the panel back to near the top before the scroll view rebinds the rows.
				SpringPanel.Begin(packScrollView.gameObject, new Vector3(0f, 2f, 0f), 1000f);
			}
			packScrollView.Init(itemComponentList, allItemGroup);
		}
	}

	public void Refresh(bool sort = true)
	{
		List<ItemData> showItemList = GetShowItemList(m_currSort);
		// Sorting goes through the full rebuild; without sorting, only the row grouping and scroll
		// view data are refreshed, and the components are not repositioned.
		if (sort)
		{
			InitItem(showItemList, sort);
			return;
		}
		allItemGroup = ItemListCompile(showItemList);
		packScrollView.Init(itemComponentList, allItemGroup);
	}

	protected abstract List<ItemData> GetShowItemList(eBagSort sort);

	private void OnDragFinish()
	{
		packScrollView.BarAlpha = 0f;
	}

	public void RemoveItem(ItemData itemData)
	{
		// Matches by gameDataStr, clears only the first visible match, and tells the scroll view
		// to remove the item whether or not it is on screen.
		for (int i = 0; i < itemComponentList.Count; i++)
		{
			ItemElement[] itemList = itemComponentList[i].itemList;
			for (int j = 0; j < itemList.Length; j++)
			{
				if (itemList[j].packItemInfo != null && itemList[j].packItemInfo.gameDataStr == itemData.gameDataStr)
				{
					itemList[j].ResetItem();
					packScrollView.RemoveItem(itemData);
					UpdateBagNum();
					return;
				}
			}
		}
		packScrollView.RemoveItem(itemData);
		UpdateBagNum();
	}

	/// <summary>
	/// With no visible match, nothing changes, including the scroll view. A null replaceData
	/// empties the slot and removes the item.
	/// </summary>
	public void ReplaceItem(ItemData itemData, ItemData replaceData)
	{
		for (int i = 0; i < itemComponentList.Count; i++)
		{
			ItemElement[] itemList = itemComponentList[i].itemList;
			for (int j = 0; j < itemList.Length; j++)
			{
				if (itemList[j].packItemInfo != null && itemList[j].packItemInfo.gameDataStr == itemData.gameDataStr)
				{
					itemList[j].SetChecked(false);
					if (replaceData != null)
					{
						itemList[j].SetItemElement((uint)replaceData.ItemID, replaceData);
						packScrollView.ReplaceItem(itemData, replaceData);
					}
					else
					{
						itemList[j].SetItemElement(0u, null);
						packScrollView.RemoveItem(itemData);
					}
					UpdateBagNum();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Reports whether an item belongs in the current tab. Category 3 shows only under Equip or
	/// value 0, and a category-4 item with no static info is always shown.
	/// </summary>
	private bool IsContainSort(ItemData data)
	{
		if (data.ItemID / 10000000 == 3)
		{
			if (m_currSort != eBagSort.Equip && m_currSort != 0)
			{
				return false;
			}
		}
		else if (data.ItemID / 10000000 == 4)
		{
			ItemContent staticInfo = HolderManager.m_ItemHolder.GetStaticInfo(data.ItemID);
			if (staticInfo != null)
			{
				switch (m_currSort)
				{
				case eBagSort.Jewel:
					if (staticInfo.Sort != 2)
					{
						return false;
					}
					break;
				case eBagSort.Fuwen:
					if (staticInfo.Sort != 5)
					{
						return false;
					}
					break;
				case eBagSort.Map:
					// A Map item is either Sort 10 or uses script 25, whose '$'-separated IDs must
					// all be Sort 10; IDs with no static info are skipped.
					if (staticInfo.Sort != 10 && staticInfo.ScriptID != 25)
					{
						return false;
					}
					if (staticInfo.Sort != 10 && staticInfo.ScriptID == 25)
					{
						string[] array = staticInfo.ScriptArg.Split('$');
						for (int i = 0; i < array.Length; i++)
						{
							int key = MyConvert_Convert.ToInt32(array[i]);
							ItemContent innerItem = HolderManager.m_ItemHolder.GetStaticInfo(key);
							if (innerItem != null && innerItem.Sort != 10)
							{
								return false;
							}
						}
					}
					break;
				case eBagSort.Wenshen:
					if (staticInfo.Sort != 12)
					{
						return false;
					}
					break;
				case eBagSort.Sundries:
					// Sundries takes every category-4 item that no other category-4 tab claims.
					if (staticInfo.Sort == 10 || staticInfo.Sort == 2 || staticInfo.Sort == 12 || staticInfo.Sort == 5)
					{
						return false;
					}
					break;
				}
			}
		}
		return true;
	}

	public void SetItem(ItemData packItemInfo)
	{
		// Updates are ignored while the owning panel is closed or the item is filtered out of this
		// tab.
		if (m_parentMediator != null && !m_parentMediator.IsOpen)
		{
			return;
		}
		if (packItemInfo == null)
		{
			return;
		}
		if (!IsContainSort(packItemInfo))
		{
			return;
		}
		int num = packItemInfo.ItemID;
		// A valid item has a nonzero ID, a positive count and a data string; any other item is
		// treated as a removal.
		if (num != 0 && packItemInfo.Num > 0 && !string.IsNullOrEmpty(packItemInfo.gameDataStr))
		{
			int outRow = -1;
			int outVertial = -1;
			// The scroll view chooses the slot and reports its row and column through the ref
			// arguments, and the loop below finds the element showing that position.
			packScrollView.AddItem(packItemInfo, ref outRow, ref outVertial);
			bool flag = false;
			for (int i = 0; i < itemComponentList.Count; i++)
			{
				if (flag)
				{
					break;
				}
				ItemElement[] itemList = itemComponentList[i].itemList;
				for (int j = 0; j < itemList.Length; j++)
				{
					if (itemList[j].Row == outRow && itemList[j].Vertial == outVertial)
					{
						itemList[j].SetItemElement((uint)num, packItemInfo);
						flag = true;
						break;
					}
				}
			}
			// When no visible slot matches and at most five rows exist, a new row index 5 is
			// added, holding the item and three blanks.
			if (!flag && itemComponentList.Count <= 5)
			{
				List<ItemData> listData = new List<ItemData>
				{
					packItemInfo,
					new ItemData(string.Empty),
					new ItemData(string.Empty),
					new ItemData(string.Empty)
				};
				ItemComponent itemComponent = new ItemComponent(m_parentMediator, packScrollView, this, this.itemComponent, listData, 5, isRecuit: true, m_bAllowDrag);
				itemComponentList.Add(itemComponent);
				this.itemComponent.RepositionNow(instant: true);
			}
			UpdateBagNum();
		}
		else
		{
			RemoveItem(packItemInfo);
		}
	}

	public virtual void DoubleClick()
	{
	}

	protected void UpdateBagNum()
	{
		if (lab_bagNum != null)
		{
			// The count always uses the whole bag, not the current tab, and is wrapped in NGUI
			// color tags when the bag is full.
			List<ItemData> showItemList = SingletonObject<ItemManager>.GetInst().GetShowItemList(eBagSort.All);
			int maxBagNum = SingletonObject<ItemManager>.GetInst().GetMaxBagNum();
			if (showItemList.Count >= maxBagNum)
			{
				lab_bagNum.Text = Common.GetText(2950008) + "[ff2222]" + showItemList.Count + "[-] / " + maxBagNum;
			}
			else
			{
				lab_bagNum.Text = Common.GetText(2950008) + showItemList.Count + " / " + maxBagNum;
			}
		}
	}

	public virtual void Close()
	{
		// Clears the row data and components, and also closes the three tip panels, since their
		// content would point at released rows.
		allItemGroup.Clear();
		ReleaseItem();
		SingletonObject<ItemTipMediator>.GetInst().Close(null);
		SingletonObject<ItemTipsLeftMediator>.GetInst().Close(null);
		SingletonObject<ItemTipsRightMediator>.GetInst().Close(null);
	}

	public virtual void Update()
	{
		if (!Input.GetKeyUp(KeyCode.Mouse0))
		{
			return;
		}
		RaycastHit hitInfo = default(RaycastHit);
		// A left-click release on a collider whose name lacks "(" clears the selection, while
		// clicks on prefixed bag widgets keep it.
		if (UICamera.Raycast(Input.mousePosition, out hitInfo) && !hitInfo.collider.name.Contains("("))
		{
			SelectItem(null);
		}
	}
}
