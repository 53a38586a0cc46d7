/*
 * Builds one reward tile for the battle result screen from the "component_battleresultitem"
 * template and fills it with an item's count, name, quality frame, background and icon. SpreadOut
 * fans a list of such tiles out in depth-ordered pairs. The tile stays hidden from construction
 * until its icon texture finishes loading. Call InitBattleResult before Release, because Release
 * frees textures by the names that InitBattleResult stores.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleResultComponent
{
	private CLabel mItemName;
	private CLabel mItemCount;
	private CSprite mFrame;
	private CUITexture mBackGround;
	private CButton mItemClick;
	private CUITexture mIcon;
	private CPanel mPanel;
	private string backgroundName;
	private string iconName;
	private string headName;
	private int m_uiCountNum;
	private int itemId;

	private ItemData m_itemData;

	public BattleResultComponent(CDynamicComponent parent)
	{
		// The panel starts at the origin, and its TweenPosition is rewound and disabled so that
		// SpreadOut can later start a fresh tween from the beginning.
		mPanel = parent.AddItem("component_battleresultitem") as CPanel;
		mPanel.LocalPosition = new Vector3(0, 0, 0);
		TweenPosition pos = mPanel.ElementObj.GetComponent<TweenPosition>();
		if(null != pos)
		{
			pos.ResetToBeginning();
			pos.enabled = false;
		}
		// Hidden until LoadIconCallBack runs, so the tile never shows without its icon.
		mPanel.ElementObj.SetActive(false);

		mItemName = mPanel.GetElementBase("(Label)name") as CLabel;
    	mItemCount = mPanel.GetElementBase("(Label)count") as CLabel;
        mIcon = mPanel.GetElementBase("(Texture)icon") as CUITexture;
        mItemClick = mPanel.GetElementBase("(Button)drag") as CButton;
        mFrame = mPanel.GetElementBase("(Sprite)frame") as CSprite;
        mBackGround = mPanel.GetElementBase("(Texture)background") as CUITexture;
	}

	public Quaternion LocalRotation
	{
		get
		{
			// After Release clears mPanel, this getter and the other forwarding members return
			// defaults and their setters do nothing.
			if(mPanel != null)
			{
				return mPanel.LocalRotation;
			}
			return Quaternion.Euler(Vector3.zero);
		}
		set
		{
			if(mPanel != null)
			{
				mPanel.LocalRotation = value;
			}
		}
	}

	public Vector3 LocalPosition
	{
		get
		{
			if(mPanel != null)
			{
				return mPanel.LocalPosition;
			}
			return Vector3.zero;
		}
		set
		{
			if(mPanel != null)
			{
				mPanel.LocalPosition = value;
			}
		}
	}

	public GameObject GetGameObject()
	{
		if(mPanel != null)
		{
			return mPanel.ElementObj;
		}
		return null;
	}

	public Transform GetTransform()
	{
		if(mPanel != null && null != mPanel.ElementObj)
		{
			return mPanel.ElementObj.transform;
		}
		return null;
	}

    //平铺效果
	public static void SpreadOut(List<BattleResultComponent> mBattleResultComponent, UITweenControl<TweenPosition> positionChildPanel, EventDelegate.Callback dele, int mDepth)
	{
		// Tile 0 sits at the origin. Odd and even tiles then form pairs: both sit at z = pair*200,
		// odd ones turn 45 degrees and move right, even ones turn -45 degrees and move left, each
		// by pair*175. For example, tiles 1 and 2 go to x = ±175 at z = 200, and tiles 3 and 4 go
		// to x = ±350 at z = 400.
		if(null == mBattleResultComponent || null == positionChildPanel)
		{
			return ;
		}

		int index = 0;
		int length = mBattleResultComponent.Count;
		// amount is the pair number. It grows only after an even index, so both tiles of a pair
		// share the same offset, the same timing value and the same depth.
		float amount = 1;
		for(; index < length; index++)
		{
			GameObject gameObj = mBattleResultComponent[index].GetGameObject();
			if(null == gameObj)
			{
				// A tile without an object is skipped but still uses up its index, so the
				// left/right parity of later tiles does not shift.
				continue;
			}
			mBattleResultComponent[index].Depth = mDepth;
			if(index == 0)
			{
				mBattleResultComponent[index].LocalPosition = new Vector3(0f, 0, 0f);
				mBattleResultComponent[index].LocalRotation = Quaternion.Euler(new Vector3(0, 0, 0));
			    // Depth drops after tile 0 and after each completed pair, so later pairs get lower
			    // depths than earlier ones.
			    mDepth--;
			}
			else
			{
				mBattleResultComponent[index].LocalPosition = new Vector3(0, 0, amount*200);
				Vector3 prevLocalPosition = mBattleResultComponent[index].LocalPosition;
				if(index%2 == 0)
				{
				    mBattleResultComponent[index].LocalRotation = Quaternion.Euler(new Vector3(0, -45, 0));
					positionChildPanel.Begin(gameObj, prevLocalPosition, prevLocalPosition - new Vector3(amount*175, 0, 0), 0.2f, amount * 0.1f);
				    amount++;
				    mDepth--;
				}
				else if(index%2 == 1)
				{
					mBattleResultComponent[index].LocalRotation = Quaternion.Euler(new Vector3(0, 45, 0));
					positionChildPanel.Begin(gameObj, prevLocalPosition, prevLocalPosition + new Vector3(amount*175, 0, 0), 0.2f, amount * 0.1f);
				}
			}
		}
		// The finish callback is set even when the list is empty or every entry was skipped.
		positionChildPanel.SetFinishDelegate(dele);
	}

	public void InitBattleResult(ItemData mItem, ClickDelegate mDelegate)
	{
		m_itemData = mItem;
		itemId  = mItem.ItemID;
		string itemIdString = mItem.ItemID.ToString();
		// A count of 5 shows "X5". Zero or a negative count leaves the label empty.
		mItemCount.SetColor(Color.white);

		m_uiCountNum = mItem.Num;
		if(m_uiCountNum > 0)
		{
			mItemCount.Text = "X" + m_uiCountNum;
		}
		else
		{
			mItemCount.Text = string.Empty;
		}

		EquipContent equipContent = null;
		ItemContent itemContent = null;
		string icon = string.Empty;
		string name = string.Empty;
		int quality = 0;
		// The first digit of the ID picks the table: '3' reads the equipment table and takes
		// quality from the item data, '4' reads the item table and takes its static quality. Any
		// other first digit, including the '-' of a negative ID, logs an error and returns before
		// the name, frame, icon or click handler are set.
		bool isFind = false;
    	//装备或物品
		if(itemIdString[0] == '3')
		{
			equipContent = HolderManager.m_EquipHolder.GetStaticInfo(itemId);
			icon = equipContent.ModelLoader.Icon;
			name = Common.GetText(equipContent.Name);
			quality = mItem.Quality - 1;
			isFind = true;
		}
		else if(itemIdString[0] == '4')
		{
			itemContent = HolderManager.m_ItemHolder.GetStaticInfo(itemId);
			icon = itemContent.m_icon;
			name = Common.GetText(itemContent.Name);
			quality = itemContent.Quality - 1;
			isFind = true;
		}
		else
		{
			MyLog.LogError("Error : have no this battle result item id:" + itemIdString[0]);
			return;
		}
		
		if(!isFind)
		{
			MyLog.LogError("Error : have no this item by id " + itemId);
			return;
		}
		
		mItemName.Text = name;
		// Quality values are stored 1-based, and the step above converts them to a 0-based index.
		// This clamp keeps the index inside the frame name table: a stored quality of 1 gives
		// index 0, and any quality past the table gives its last entry.
		if(quality >= DEFINE.ITEM_FRAME_NAME.Length)
		{
			quality = (byte)(DEFINE.ITEM_FRAME_NAME.Length - 1);
		}
		if(quality < 0)
		{
			quality = 0;
		}
		UITool.LoadSprite(mFrame, "atlas_ui_singlegame", DEFINE.ITEM_FRAME_NAME[quality], false);
		// Both texture names are kept so that Release can free exactly what was loaded.
		iconName = icon;
		backgroundName = DEFINE.EQUIP_QULITY_ITEM_ICON[quality];
		UITool.LoadIconTexture(mBackGround, backgroundName, eResType.Public);
		UITool.LoadIconTexture(mIcon, iconName, eResType.ItemOrEquip, LoadIconCallBack);
		// A tap invokes mDelegate, and a press held past PressTime goes to OnAwardPress. A
		// UIDragScrollView is added when missing so that dragging on the tile still scrolls its
		// list.
		if(null != mItemClick)
		{
			mItemClick.SetClickDelegate(mDelegate);
			mItemClick.SetDurationPressDelegate(OnAwardPress);
			mItemClick.IntervalTime = 10000;
			mItemClick.PressTime = 0.2f;
			UIDragScrollView drag = mItemClick.ElementObj.GetComponent<UIDragScrollView>();
			if(null == drag)
			{
				mItemClick.ElementObj.AddComponent<UIDragScrollView>();
			}
		}
	}

	private void OnAwardPress(CButton button,bool pressed)
	{
		// Holding the press shows the tooltip for the stored item. Letting go closes that tooltip
		// and both side tooltips.
		if(pressed)
		{
			SingletonObject<ItemTipMediator>.GetInst().SetItemInfo(m_itemData, true, 0);
		}
		else
		{
			SingletonObject<ItemTipMediator>.GetInst().Close();	
			SingletonObject<ItemTipsLeftMediator>.GetInst().Close();
			SingletonObject<ItemTipsRightMediator>.GetInst().Close();
		}
	}
	
	private void LoadParticleComplete(params object[] arg)
	{
		// The particle renderer is created on first use, and its depth is set one above the frame
		// so that the effect draws over it.
		UIParticleRenderQuquq particleRender = mFrame.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
		if(particleRender == null)
		{
			particleRender = mFrame.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
		}
		particleRender.Depth = mFrame.Depth + 1;
		mFrame.EffectObj.EffectObj.transform.localRotation = Quaternion.Euler(Vector3.zero);
		mPanel.ElementObj.SetActive(true);
	}
	
	private void LoadIconCallBack(params object[] args)
	{
		mIcon.ElementObj.transform.localScale = new Vector3(0.54f, 0.54f, 0.54f);
		mPanel.ElementObj.SetActive(true);
	}

	public int Depth
	{
		get
		{
			if(mPanel != null)
			{
				return mPanel.Depth;
			}
			return 0;
		}
		set
		{
			if(mPanel != null)
			{
				mPanel.Depth = value;
			}
		}
	}

	public void Release()
	{
		// mBackGround keeps its reference, but its texture is cleared before the shared textures
		// are released by name.
		mItemName = null;
		if(mIcon != null)
		{
			mIcon.ResetTexture();
		}
		mIcon = null;
		mFrame = null;
		mItemClick = null;
		mPanel = null;

		mBackGround.texture = null;

		UITool.ReleaseTexture(backgroundName, eResType.Public);
		UITool.ReleaseTexture(iconName, eResType.ItemOrEquip);
		UITool.ReleaseTexture(headName, eResType.HeadIcon);
	}
}
