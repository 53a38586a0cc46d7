/*
 * Shows the equipment entries of the bag in the blacksmith view and splits the selected one.
 * Selecting an entry shows the split button and hands the item to EquipRemakeMediator. The split
 * button runs its checks, may ask for confirmation, then calls ItemManager.SplitEquip, and removes
 * the item from the list only when that call returns true. The multi-split button hands off to
 * MultiEventMediator with the split type.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackSmithBagPanel : BaseBag
{
	CButton btn_split;
	CButton btn_multisplit;

	public BlackSmithBagPanel()
	{
	
	}
	
	public override void Init(BaseMediator parentMediator, CPanel panel, bool allowDrag)
	{
		base.Init(parentMediator, panel, allowDrag);
		
		// SelectItem and UpdatePanel call these buttons directly, so Init must run before either
		// of them.
		btn_split             = panel.GetElementBase("(Button)split", true) as CButton;
		btn_split.SetClickDelegate(OnClickSplit);
		btn_multisplit        = panel.GetElementBase("(Button)multisplit", true) as CButton;
		btn_multisplit.SetClickDelegate(OnClickMultiSplit);
	}

	void OnClickSplit(CButton button)
    {
        if (null == m_selectItemElement)
        {
            return;
        }

		// The checks run in this order, and each one stops the split: no selection, no static
		// equipment info, a set jewel (red tip), then a lock flag of 1 (plain tip).
		EquipContent content = HolderManager.m_EquipHolder.GetStaticInfo(m_selectItemElement.packItemInfo.ItemID);
		if( null == content )
		{
			return;
		}

		if (m_selectItemElement.packItemInfo.JewelID != 0)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(LanguageManager.TEXT_1400208), Color.red);
			return;
		}
		
		if (m_selectItemElement.packItemInfo.IsLocked == 1)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(LanguageManager.TEXT_9000042));
			return;
		}
		
		if (content.EquipType == (int)eEquipType.eET_XueYuZhanShi)
		{
			// For this equipment type the returned count decides the path. A count of 0 shows a
			// red tip and nothing is split; any other count, e.g. 3, is formatted into the confirm
			// text.
			int fenXiEquipXueYuShuLiangByEquipId = SingletonObject<ItemManager>.GetInst().SpaceEquipSplitMaterial(content.Key);
			if(fenXiEquipXueYuShuLiangByEquipId == 0)
				  Common.ShowTip(LanguageManager.TEXT_3500057, Color.red);
			else {
				SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,Common.GetTextS(LanguageManager.TEXT_3500054,fenXiEquipXueYuShuLiangByEquipId),delegate(PopFrameMediator.ClickType clickType)
				                                                            {
					if (clickType == PopFrameMediator.ClickType.clickOk)
					{
						// The callback reads m_selectItemElement when OK is pressed, not when the
						// popup opened. On success this branch only removes the item and leaves
						// EquipRemakeMediator untouched.
						if (SingletonObject<ItemManager>.GetInst().SplitEquip(m_selectItemElement.packItemInfo, true))
						{
							RemoveItem(m_selectItemElement.packItemInfo);
						}
					}
				},true);
			}
		}
		else
		{
			byte quality = m_selectItemElement.packItemInfo.Quality;
			// Quality at or above PureGold needs confirmation; lower quality is split at once in
			// the else branch. A quality in that range that is none of the three cases keeps text
			// as string.Empty.
			if (quality >= (byte)eItemQuality.PureGold)
			{
				string text = string.Empty;
				switch((eItemQuality)quality)
				{
				case eItemQuality.PureGold:
					text = Common.GetText(LanguageManager.TEXT_1400091);
					break;
				case eItemQuality.Silver:
					text = Common.GetText(LanguageManager.TEXT_1400219);
					break;
				case eItemQuality.GodEquipment:
					text = Common.GetText(LanguageManager.TEXT_1400221);
					break;
				}

				SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton,text,delegate(PopFrameMediator.ClickType clickType)
				{
					if (clickType == PopFrameMediator.ClickType.clickOk)
					{
						if (SingletonObject<ItemManager>.GetInst().SplitEquip(m_selectItemElement.packItemInfo, true))
						{
							RemoveItem(m_selectItemElement.packItemInfo);
							// After the item leaves the list, the remake mediator is reset and its
							// material check is run again.
							SingletonObject<EquipRemakeMediator>.GetInst().Reset();
							SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
						}
					}
				},true);
			}
			else
			{
				if (SingletonObject<ItemManager>.GetInst().SplitEquip(m_selectItemElement.packItemInfo, true))
				{
					RemoveItem(m_selectItemElement.packItemInfo);
					SingletonObject<EquipRemakeMediator>.GetInst().Reset();
					SingletonObject<EquipRemakeMediator>.GetInst().CheckMaterialEnough();
				}
			}
		}
	}

	void OnClickMultiSplit(CButton button)
	{
		SingletonObject<MultiEventMediator>.GetInst().OpenType(eMultiEventType.Split, MultiCallback);
	}

	void MultiCallback()
	{
	}

	public override void DoubleClick()
	{

	}

	public override void SelectItem()
	{
		base.SelectItem();
		// base.SelectItem runs first, so m_selectItemElement reflects the new choice before it is
		// checked here.
		if (null != m_selectItemElement && null != m_selectItemElement.packItemInfo)
		{
			btn_split.SetActive(true);

            SingletonObject<EquipRemakeMediator>.GetInst().SetSelectItem(m_selectItemElement.packItemInfo);
		}
		else
		{
			btn_split.SetActive(false);
		}
	}
	
	public void ResetLabelLanguage()
    {
        if (null != btn_split)
        {
			btn_split.Text = Common.GetText(LanguageManager.TEXT_3500008);
        }

		if (null != btn_multisplit)
        {
			btn_multisplit.Text = Common.GetText(LanguageManager.TEXT_3500009);
        }
    }
  
	protected override List<ItemData> GetShowItemList(eBagSort sort)
    {
        // The sort argument is ignored; the list always uses the Equip sort.
        return SingletonObject<ItemManager>.GetInst().GetShowItemList(eBagSort.Equip);
    }

    public override void UpdatePanel()
    {
        base.UpdatePanel();

        List<ItemData> equipList = GetShowItemList(eBagSort.Equip);
        InitItem(equipList, true);

        btn_split.SetActive(false);
		btn_multisplit.SetActive(true);
    }
}
