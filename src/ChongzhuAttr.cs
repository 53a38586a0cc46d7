/*
 * Renders one equipment attribute as a selectable row that shows its current value and allowed
 * range, and reports the ticked attribute to EquipRemakeMediator. The public SetAttr stores the
 * attribute and picks a localized name and a flat or percent format by key. The private SetAttr
 * then asks ItemManager for the range and writes the label. CreateParticle plays a timed effect on
 * the label and tracks one pending release callback through m_uiCallbackIndex.
 */
using UnityEngine;

public class ChongzhuAttr
{
	CCheckbox attrCheckbox;
	CLabel    lab_attr;
    CSprite   spr_checkmark;

	ItemAttr m_attr;

	/// <summary>
	/// Index of the pending ReleaseEffect callback; 0 means none is pending.
	/// </summary>
	uint m_uiCallbackIndex = 0;

	/// <summary>
	/// Each instance adds its own component_xilian_attr item to the parent list and keeps
	/// references to its toggle, label and checkmark sprite.
	/// </summary>
	public ChongzhuAttr(CDynamicComponent parent, UIScrollView scrollView)
	{
		CPanel panel = parent.AddItem("component_xilian_attr");
        attrCheckbox = panel.GetElementBase("(Toggle)attr", true) as CCheckbox;
        attrCheckbox.SetClickDelegate(OnClickAttr);

        // optionCanBeNone lets the toggle be cleared, so a row can be unticked and the selection
        // sent as null.
        attrCheckbox.MyCheckBox.optionCanBeNone = true;
        attrCheckbox.IsChecked = false;
        lab_attr = panel.GetElementBase("(Label)attr", true) as CLabel;
        spr_checkmark = panel.GetElementBase("(Sprite)itemcheckmark1", true) as CSprite;
		// The drag component passes drags on the checkbox to the scroll view, so the list still
		// scrolls when dragged over a row. An existing component is reused instead of adding a
		// second one.
		UIDragScrollView dragScrollview = attrCheckbox.ElementObj.GetComponent<UIDragScrollView>();
		if (null == dragScrollview)
		{
			dragScrollview = attrCheckbox.ElementObj.AddComponent<UIDragScrollView>();
		}
		dragScrollview.scrollView = scrollView;
	}

	public ItemAttr Attr
	{
		get 
		{
			return m_attr;
		}
	}
	
	public void CreateParticle()
	{
		// Any running effect and its pending release are cleared first, so an older timer cannot
		// remove the new effect early.
		lab_attr.ReleaceParticle(eObjectDestroyType.Memory);
		if (0 != m_uiCallbackIndex)
        {
            SingletonObject<UnityCallBackManager>.GetInst().RemoveCallBack(m_uiCallbackIndex);
        }
		// The same effect id feeds both the particle and the holder lookup whose Time sets when
		// ReleaseEffect fires, so changing one means changing both.
		lab_attr.CreateParticle(10003701, LoadEffectCompleted);

		UIEffectContent content = HolderManager.m_UIEffectHolder.GetStaticInfo(10003701);
		// content is used without a null check, so this effect id must exist in the UI effect
		// holder.
		m_uiCallbackIndex = SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(content.Time, ReleaseEffect);
	}

	void ReleaseEffect(params object[] args)
	{
		lab_attr.ReleaceParticle(eObjectDestroyType.Memory);
		// Resetting the index marks that no release is pending, so the next CreateParticle skips
		// RemoveCallBack.
		m_uiCallbackIndex = 0;
	}

	void LoadEffectCompleted(params object[] args)
	{
		// Runs once the effect has loaded. Both objects are checked because either may be missing;
		// when present, the effect is placed 29 units below the label.
		if(null != lab_attr.EffectObj && null != lab_attr.EffectObj.EffectObj)
		{
			lab_attr.EffectObj.EffectObj.transform.localPosition = new Vector3(0, -29f, 0);
		}
	}
	
	/// <summary>
	/// percent selects between the two label formats; data supplies the quality and equipment level
	/// for the range.
	/// </summary>
	void SetAttr(ItemData data, ItemAttr attr, string text, double value, bool percent, int maxFuwenAttr)
	{
		float low = 0f;
		float high = 0f;
		// GetAttrRange fills low and high by ref from the quality, key, equipment level and
		// maxFuwenAttr. It returns a factor that scales both ends of the shown range.
		double factor = SingletonObject<ItemManager>.GetInst().GetAttrRange(ref low, ref high, data.Quality,
		                                                                    (eEquipAttr)attr.Key, data.EquipLevel, false,
                                                                            maxFuwenAttr);
		if (!percent)
		{
            // The flat form truncates the value and the scaled bounds to int and wraps the range
            // in an NGUI color tag closed by [-]. For example, Value 37.8 with low 10, high 20 and
            // factor 1.5 gives "name + 37(15 - 30)", with the range in the tag color.
            lab_attr.Text = text + " + " + ((int)attr.Value).ToString() + "[22FF22]" + "(" + (int)(low*factor) + " - " + (int)(high*factor) + ")[-]";
		}
		else
		{
			// The percent form multiplies by 100 and keeps one decimal. Value 0.125 with low 0.05,
			// high 0.1 and factor 1.2 gives "name+12.5%(6.0% - 12.0%)". This branch prints the
			// value argument, while the flat branch prints attr.Value.
			lab_attr.Text = text + "+" + (value * 100).ToString("F1") + "%" + "[22FF22]" + "(" + (low * factor * 100).ToString("F1") + "% - " + (high * factor * 100).ToString("F1") + "%)[-]";
		}
	}
	
	public void SetCheckEnable(bool enable)
	{
		attrCheckbox.Enable = enable;
		// Enabled rows get a light yellow color; disabled rows get a gray with all three channels
		// at 142/255.
		if (enable)
		{
			lab_attr.SetColor(new Color(1f, 242f / 255f, 149f / 255f));
		}
		else
		{
			lab_attr.SetColor(new Color(142f / 255f, 142f / 255f, 142f / 255f));
		}
	}
	
	public void SetAttr(ItemData data, ItemAttr attr, int maxFuwenAttr)
	{
		// m_attr is stored before the switch, so Attr and OnClickAttr report this attribute even
		// when its key matches no case. Such a key leaves the label text as it was.
		m_attr = attr;

		// Each case only chooses the display name and whether the value is shown as a percent.
		// Several percent keys reuse the name of their flat key: ATTR_MAXHP and ATTR_MAXHP_PERCENT
		// both use TEXT_2000051 and differ only in format.
		switch ((eEquipAttr)attr.Key)
		{
		case eEquipAttr.ATTR_STRENGTH:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000048), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_AGILITY:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000049), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_INTELLIGENCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000050), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_MAXHP:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000051), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_MAXMP:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000052), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_ATTACK:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000053), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_DEFENSE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000054), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_CRITRATE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000055), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_CRITHURT:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000056), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_DODGERATE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000057), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_SPEED:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000058), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_ATTACKSPEED:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000059), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_HPRECOVER:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000060), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_MPRECOVER:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000061), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_HURTREDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000062), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_HURTADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000063), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_DAMAGERETURN:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000064), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_SUCKBLOOD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000065), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_CD_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000066), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_LUCK:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000067), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_GETGOLD:
			// The gold and exp names are each built from two texts joined together.
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1110105) + Common.GetText(LanguageManager.TEXT_2500018), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_GETEXP:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000076) + Common.GetText(LanguageManager.TEXT_2500018), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_SKILLLEVEL:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1500007), attr.Value, false, maxFuwenAttr);
			break;
        case eEquipAttr.ATTR_MAXHP_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000051), attr.Value, true, maxFuwenAttr);
            break;
        case eEquipAttr.ATTR_MAXMP_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000052), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_ATTACK_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1230505), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_DEFENCE_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1230506), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_STRENGTH_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1230501), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_AGILITY_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1230502), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_INTELLIGENCE_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_1230503), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_HPRECOVER_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000060), attr.Value, true, maxFuwenAttr);
		    break;

        case eEquipAttr.ATTR_MPRECOVER_PERCENT:
            SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000061), attr.Value, true, maxFuwenAttr);
		    break;
		//---------------------------------->>>>>>>>清除忍族属性
		case eEquipAttr.ATTR_RENZU_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000106), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_JINGLING_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000107), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_AIREN_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000108), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_SHOUREN_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000109), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_WANGLING_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000110), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_CHONGZU_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000111), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_EMO_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000112), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_LONGZU_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000113), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_BIANYI_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000114), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_KUILEI_REDUCE:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000115), attr.Value, true, maxFuwenAttr);
			break;
		//---------------------------------->>>>>>>>加成忍族属性
		case eEquipAttr.ATTR_RENZU_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000116), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_JINGLING_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000117), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_AIREN_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000118), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_SHOUREN_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000119), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_WANGLING_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000120), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_CHONGZU_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000121), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_EMO_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000122), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_LONGZU_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000123), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_BIANYI_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000124), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_KUILEI_ADD:
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000125), attr.Value, true, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_PHYPLE_ALL_ADD://物理伤害加成提升(所有物理职业)
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000139), attr.Value, true, maxFuwenAttr);
			break;

		case eEquipAttr.ATTR_BASE_STRENGTH_GROW://强化:基础力量成长
			// The three growth keys are shown in the flat number format.
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000140), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_BASE_AGILITY_GROW://强化:基础敏捷成长
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000141), attr.Value, false, maxFuwenAttr);
			break;
		case eEquipAttr.ATTR_BASE_INTELLIGENCE_GROW://强化:基础智力成长
			SetAttr(data, attr, Common.GetText(LanguageManager.TEXT_2000142), attr.Value, false, maxFuwenAttr);
			break;
		}

        // The checkmark is sized after the text is set because LabelSize depends on it. A label
        // 120 wide gives a checkmark 290 wide.
        spr_checkmark.MySprite.width = (int)(lab_attr.LabelSize.x * 2) + 50;
	}
	
	void OnClickAttr(CCheckbox source = null)
	{
		// A disabled row ignores clicks, so nothing is sent to the mediator.
		if (!attrCheckbox.Enable)
		{
			return;
		}
		
		// Ticking sends this row's attribute; unticking sends null in its place.
		if (attrCheckbox.IsChecked)
		{
			SingletonObject<EquipRemakeMediator>.GetInst().SetectChongzhuAttr(m_attr);
		}
		else
		{
			SingletonObject<EquipRemakeMediator>.GetInst().SetectChongzhuAttr(null);
		}
	}
}
