/*
 * Builds and refreshes a scrolling list of the local player's attribute rows, where each row can
 * show a tip while pressed or hand spent items back. PlayerDetailPanel.Init must run first to look
 * up the grid, its parent scroll view and the description label. UpdatePanel then picks an
 * attribute card based on the game state, clears the grid, adds one DetailComponent per attribute
 * in a fixed order, and finally repositions the grid. Each DetailComponent adds its own row item
 * to the grid, fills in the name and formatted value according to the attribute type, and marks
 * values that have reached their cap. Its restore handler asks for confirmation, returns items
 * through ItemManager, lowers the matching AvatarDataManager value and rebuilds the avatar card.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Owns the detail grid and the list of row objects it fills; it is driven by the parent mediator
/// through Init, UpdatePanel, ResetLabelLanguage and Close.
/// </summary>
public class PlayerDetailPanel
{
	private CPanel m_panel;
	private BaseMediator m_parentMediator;
	private CDynamicComponent m_detailComponent;
	/// <summary>
	/// Found as a component on the grid's parent object, so the grid must sit directly under the
	/// scroll view in the panel hierarchy, or this stays null.
	/// </summary>
	private UIScrollView m_attrScrollView;

	private CLabel lab_describe;

	/// <summary>
	/// Holds the row objects so they live as long as their grid items; it is cleared whenever the
	/// grid items are cleared.
	/// </summary>
	private List<DetailComponent> m_detailList = new List<DetailComponent>();

	public PlayerDetailPanel()
	{
	}

	/// <summary>
	/// Must be called before UpdatePanel or Close; UpdatePanel dereferences every field set here
	/// without null checks.
	/// </summary>
	public void Init(BaseMediator parentMediator, CPanel panel)
	{
		m_parentMediator = parentMediator;
		m_panel = panel;

		m_detailComponent = panel.GetElementBase("(DynamicComponent)detailgrid", true) as CDynamicComponent;
		// Each row receives this scroll view, so dragging on a row scrolls the whole list instead
		// of being swallowed by the row button.
		m_attrScrollView = m_detailComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
		lab_describe = panel.GetElementBase("(Label)describe", true) as CLabel;
	}

	public void ResetLabelLanguage()
	{
		// Only the static tips label is refreshed here; row labels pick up the current language
		// the next time UpdatePanel rebuilds them.
		Common.SetStaticLabel(m_panel, "(Label)detailtips", 1000016);
	}

	/// <summary>
	/// Rebuilds every row from scratch, so calling it again replaces the list rather than appending
	/// to it.
	/// </summary>
	public void UpdatePanel()
	{
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent content = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
		if(content != null)
		{
			// The eight leading spaces indent the first line of the description text. If no static
			// info exists for the player ID, the label keeps its previous text.
			lab_describe.Text = "        " + Common.GetText(content.Describe);
		}

		// In any state other than Battle or Home, the card stays default-constructed, so every
		// card-based row shows whatever GetAttr returns for an empty card.
		stCharacterCard avatarCard = new stCharacterCard();
		if(ClientMain.GetInst().GetCurrentState() == eGameState.Battle)
		{
			Avatar avatar = Avatar.GetInst();
			avatarCard = avatar.CharacterCard;
		}
		else if(ClientMain.GetInst().GetCurrentState() == eGameState.Home)
		{
			avatarCard = SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard;
		}

		// Both the grid items and the row list are cleared before adding; skipping this would
		// duplicate every row on each refresh.
		m_detailComponent.ClearItem();
		m_detailList.Clear();

		//力量/敏捷/智力
		AddAttr(EnumAttr.ATTR_STRENGTH, avatarCard);
		// Row order on screen follows the order of these calls, because each DetailComponent
		// appends its item to the grid.
		AddAttr(EnumAttr.ATTR_AGILITY, avatarCard);
		AddAttr(EnumAttr.ATTR_INTELLIGENCE, avatarCard);

		//生命/能量
		AddAttr(EnumAttr.ATTR_MAXHP, avatarCard);
		AddAttr(EnumAttr.ATTR_MAXMP, avatarCard);

		//攻击力/防御力
		AddAttr(EnumAttr.ATTR_ATTACK, avatarCard);
		AddAttr(EnumAttr.ATTR_DEFENSE, avatarCard);

		//暴击\暴击倍数\命中\躲避\移动速度\攻击间隔
		AddAttr(EnumAttr.ATTR_CRITRATE, EnumAttr.ATTR_MAX_BINGO, avatarCard);
		// Attributes added without a cap type get a maxValue of 0, which disables the (max) tag
		// and leaves the tip argument null.
		AddAttr(EnumAttr.ATTR_CRITHURT, avatarCard);
		AddAttr(EnumAttr.ATTR_HITRATE, avatarCard);
		AddAttr(EnumAttr.ATTR_DODGERATE, EnumAttr.ATTR_MAX_DODGE, avatarCard);
		AddAttr(EnumAttr.ATTR_SPEED, EnumAttr.ATTR_MAX_MOVE_SPEED, avatarCard);
		AddAttr(EnumAttr.ATTR_ATTACKSPEED, EnumAttr.ATTR_MAX_ATTACK_SPEED, avatarCard);

		//生命/能量回复
		AddAttr(EnumAttr.ATTR_HPRECOVER_VALUE, avatarCard);
		AddAttr(EnumAttr.ATTR_MPRECOVER_VALUE, avatarCard);
		
		//减伤/伤害加成/伤害反射/吸血/冷却减少
		AddAttr(EnumAttr.ATTR_HURTREDUCE, EnumAttr.ATTR_MAX_DAMAGE_REDUCE, avatarCard);
		AddAttr(EnumAttr.ATTR_HURTADD, avatarCard);
		AddAttr(EnumAttr.ATTR_DAMAGERETURN, EnumAttr.ATTR_MAX_DAMAGE_BACK, avatarCard);
		AddAttr(EnumAttr.ATTR_SUCKBLOOD, EnumAttr.ATTR_MAX_SUCK_BLOOD, avatarCard);
		AddAttr(EnumAttr.ATTR_CD_REDUCE, EnumAttr.ATTR_MAX_CD_REDUCE, avatarCard);
		//攻击穿透，也分为%%和固定穿透，此处最大值取0.99。因为最大值当小人最满属性中达到75%的值后，%%的穿透成长就小了，不能给玩家以为是固定穿透，只是穿%%成长改变了，
		AddAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT, avatarCard.GetAttr(EnumAttr.ATTR_ARMOR_THROUGH_PERCENT), 0.99f);
		AddAttr(EnumAttr.ATTR_ARMOR_THROUGH_VALUE, avatarCard);
		AddAttr(EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE, avatarCard);
		AddAttr(EnumAttr.ATTR_MELEE_DAMAGE_RESUCE, avatarCard);
		AddAttr(EnumAttr.ATTR_FIX_DAMAGE_REDUCE, avatarCard);
		AddAttr(EnumAttr.ATTR_FIX_DAMAGE, avatarCard);
		
		//幸运/金币收益/经验收益
		AddAttr(EnumAttr.ATTR_LUCK, avatarCard);
		AddAttr(EnumAttr.ATTR_GETEXP, avatarCard);
		AddAttr(EnumAttr.ATTR_GETGOLD, avatarCard);
		
		//扩容
		AddAttr(EnumAttr.ATTR_EXTRA_LEVEL, (double)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraLevel, 100);
		// The extra level and skill level come from the avatar data rather than the card, with
		// fixed caps of 100 and 50, so a stored value of 50 skill levels shows the (max) tag.
		AddAttr(EnumAttr.ATTR_EXTRA_SKILL_LEVEL, (double)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel, 50);

		//秘籍使用次数
		double maxBook = avatarCard.GetAttr(EnumAttr.ATTR_MAX_BOOK_NUM);
		AddAttr(EnumAttr.ATTR_STRENGTH_USE_NUM, (double)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.StrengthBookNum, maxBook);
		AddAttr(EnumAttr.ATTR_AGILITY_USE_NUM, (double)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AgilityBookNum, maxBook);
		AddAttr(EnumAttr.ATTR_INTELLIGENCE_USE_NUM, (double)SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.IntelligenceBookNum, maxBook);

		//科技树
		int strength = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE);
		// The tech-tree rows are added only when their stored value is positive, so a player with
		// none of them sees no such rows at all.
		if (strength > 0)
		{
			AddAttr(EnumAttr.ATTR_CHICKEN_STRENGTH, (double)strength, 10000);
		}
		
		int agility = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE);
		if (agility > 0)
		{
			AddAttr(EnumAttr.ATTR_CHICKEN_AGILITY, (double)agility, 10000);
		}
		
		int intelligence = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE);
		if (intelligence > 0)
		{
			AddAttr(EnumAttr.ATTR_CHICKEN_INTELLIGENCE, (double)intelligence, 10000);
		}
		
		int attack = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_ATTACK_VALUE);
		if (attack > 0)
		{
			// These four food rows use the overload without a cap, so they never show the (max)
			// tag.
			AddAttr(EnumAttr.ATTR_FOOD_ATTACK, (double)attack);
		}
		
		int defence = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_DEFENCE_VALUE);
		if (defence > 0)
		{
			AddAttr(EnumAttr.ATTR_FOOD_DEFENCE, (double)defence);
		}
		
		int hpRecover = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_HPSECONDRATE_VALUE);
		if (hpRecover > 0)
		{
			AddAttr(EnumAttr.ATTR_FOOD_HPRATE, (double)hpRecover);
		}
		
		int mpRecover = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MPSECONDRATE_VALUE);
		if (mpRecover > 0)
		{
			AddAttr(EnumAttr.ATTR_FOOD_MPRATE, (double)mpRecover);
		}
		
		int maxhp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE);
		if (maxhp > 0)
		{
			// The cap here evaluates to 100000. Restoring this row later returns value / 10 items,
			// so a value of 2500 gives 250.
			AddAttr(EnumAttr.ATTR_DROGRAN_BLOOD, (double)maxhp, 100 * 1000);
		}
		
		int luckValue = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE);
		if (luckValue > 0)
		{
			// With a cap of 5000, a stored value of 5000 shows "5000(max)". This is the only row
			// type whose restore button can appear.
			AddAttr(EnumAttr.ATTR_LUCKY_FRUIT, (double)luckValue, 5000);
		}
		
		int maxBookNum = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.GetExtraAttr(eTechAttr.TECH_ATTR_MAX_BOOK_NUM);
		if (maxBookNum > 0)
		{
			AddAttr(EnumAttr.ATTR_FOOD_BOOK_NUM, (double)maxBookNum, 500);
		}
		
		// Lays out the grid once, after all rows have been added, instead of once per row.
		m_detailComponent.RepositionNow(true);
	}

	/// <summary>
	/// Reads the value from the card with no cap, so the row gets no max tag and no tip argument.
	/// </summary>
	private void AddAttr(EnumAttr attrType, stCharacterCard avatarCard)
	{
		DetailComponent component = new DetailComponent(m_attrScrollView, m_detailComponent, attrType, avatarCard.GetAttr(attrType));
		component.SetScale(1.0f);
		m_detailList.Add(component);
	}

	/// <summary>
	/// Reads both the value and its cap from the same card, so a row such as crit rate with 0.35 of
	/// a 0.5 cap shows "35%" and the tip "50%".
	/// </summary>
	private void AddAttr(EnumAttr attrType, EnumAttr maxType, stCharacterCard avatarCard)
	{
		DetailComponent component = new DetailComponent(m_attrScrollView, m_detailComponent, attrType, avatarCard.GetAttr(attrType), avatarCard.GetAttr(maxType));
		component.SetScale(1.0f);
		m_detailList.Add(component);
	}

	/// <summary>
	/// Used for values that do not come from the card, such as the food bonuses; maxValue defaults
	/// to 0.
	/// </summary>
	private void AddAttr(EnumAttr attrType, double value)
	{
		DetailComponent component = new DetailComponent(m_attrScrollView, m_detailComponent, attrType, value);
		component.SetScale(1.0f);
		m_detailList.Add(component);
	}

	/// <summary>
	/// Unlike the other overloads this one is public, so outside callers can append a row with an
	/// explicit value and cap; they should follow up with a grid reposition.
	/// </summary>
	public void AddAttr(EnumAttr attrType, double value, double maxValue)
	{
		DetailComponent component = new DetailComponent(m_attrScrollView, m_detailComponent, attrType, value, maxValue);
		component.SetScale(1.0f);
		m_detailList.Add(component);
	}

	/// <summary>
	/// The null check lets Close run safely even if Init never assigned the grid.
	/// </summary>
	public void Close()
	{
		if(m_detailComponent != null)
		{
			m_detailComponent.ClearItem();
		}
		m_detailList.Clear();
	}
}

/// <summary>
/// One attribute row: it creates its own grid item, formats the value according to the attribute
/// type, and handles the press tip and the restore action for that type.
/// </summary>
public class DetailComponent
{
	private CPanel m_panel;
	private CLabel m_attr_key;
	private CLabel m_attr_value;
	private EnumAttr m_attrType;
	private CButton btn_detail;
	private CButton btn_restore;

	/// <summary>
	/// Keeps the raw value so that OnClickRestore can compute how many items to return and how much
	/// to subtract.
	/// </summary>
	private double m_value = 0;

	/// <summary>
	/// The cap text passed to the attribute tip. It stays null when the row was built with a
	/// maxValue of 0.
	/// </summary>
	private string m_arg;

	/// <summary>
	/// Builds and fills the row immediately; a type that has no case in the switch leaves both
	/// labels and the restore button's state as the grid item template had them.
	/// </summary>
	public DetailComponent(UIScrollView scrollview, CDynamicComponent detailComponent, EnumAttr attrType, double value, double maxValue = 0)
	{
		m_panel = detailComponent.AddItem("(Button)detailattr", true);
		m_attr_key = m_panel.GetElementBase("(Label)attr_key", true) as CLabel;
		m_attr_value = m_panel.GetElementBase("(Label)attr_value", true) as CLabel;
		btn_detail = m_panel.GetElementBase("(Button)detailattr", true) as CButton;
		// A press-and-hold on the row drives OnAttrPress; the interval and press time below are
		// the button's press settings for this row.
		btn_detail.SetDurationPressDelegate(OnAttrPress);
		btn_detail.IntervalTime = 10000f;
		btn_detail.PressTime = 0.2f;
		btn_restore = m_panel.GetElementBase("(Button)restore", true) as CButton;
		btn_restore.SetClickDelegate(OnClickRestore, 0u, false, true);

		UIDragScrollView dragView = btn_detail.ElementObj.GetComponent<UIDragScrollView>();
		if(dragView != null)
			dragView.scrollView = scrollview;

		m_attrType = attrType;
		m_value = value;
		bool isPercentAttr = false;
		// Percent types multiply by 100 and format with "0.#", so 0.1234 becomes "12.3%". Count
		// types truncate toward zero through long or int casts, and some large values go through
		// Common.ShowAttr.
		switch(attrType)
		{
		case EnumAttr.ATTR_STRENGTH:
			m_attr_key.Text = Common.GetText(2000048);
			m_attr_value.Text = ((long)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_AGILITY:
			m_attr_key.Text = Common.GetText(2000049);
			m_attr_value.Text = ((long)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_INTELLIGENCE:
			m_attr_key.Text = Common.GetText(2000050);
			m_attr_value.Text = ((long)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_MAXHP:
			m_attr_key.Text = Common.GetText(2000051);
			m_attr_value.Text = Common.ShowAttr((long)value);
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_MAXMP:
			m_attr_key.Text = Common.GetText(2000052);
			m_attr_value.Text = Common.ShowAttr((long)value);
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_ATTACK:
			m_attr_key.Text = Common.GetText(2000053);
			m_attr_value.Text = Common.ShowAttr((long)value);
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_DEFENSE:
			m_attr_key.Text = Common.GetText(2000054);
			m_attr_value.Text = Common.ShowAttr((long)value);
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_CRITRATE:
			m_attr_key.Text = Common.GetText(2000055);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_CRITHURT:
			m_attr_key.Text = Common.GetText(2000056);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_HITRATE:
			m_attr_key.Text = Common.GetText(2000127);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_DODGERATE:
			m_attr_key.Text = Common.GetText(2000057);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_SPEED:
			m_attr_key.Text = Common.GetText(2000058);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_ATTACKSPEED:
			m_attr_key.Text = Common.GetText(2000059);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_HPRECOVER_VALUE:
			m_attr_key.Text = Common.GetText(2000060);
			m_attr_value.Text = Common.ShowAttr((long)value);
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_MPRECOVER_VALUE:
			m_attr_key.Text = Common.GetText(2000061);
			m_attr_value.Text = Common.ShowAttr((long)value);
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_HURTREDUCE:
			m_attr_key.Text = Common.GetText(2000062);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_HURTADD:
			m_attr_key.Text = Common.GetText(2000063);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_DAMAGERETURN:
			m_attr_key.Text = Common.GetText(2000064);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_SUCKBLOOD:
			m_attr_key.Text = Common.GetText(2000065);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_CD_REDUCE:
			m_attr_key.Text = Common.GetText(2000066);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_LUCK:
			m_attr_key.Text = Common.GetText(2000067);
			m_attr_value.Text = ((long)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_GETGOLD:
			m_attr_key.Text = Common.GetText(1110105)+Common.GetText(2500018);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_GETEXP:
			m_attr_key.Text = Common.GetText(2000076)+Common.GetText(2500018);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_EXTRA_LEVEL:
			m_attr_key.Text = Common.GetText(2800022);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
			m_attr_key.Text = Common.GetText(2800023);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_STRENGTH_USE_NUM:
			m_attr_key.Text = Common.GetText(2800025);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_AGILITY_USE_NUM:
			m_attr_key.Text = Common.GetText(2800026);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_INTELLIGENCE_USE_NUM:
			m_attr_key.Text = Common.GetText(2800027);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_CHICKEN_STRENGTH:
			m_attr_key.Text = Common.GetText(2800031);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_CHICKEN_AGILITY:
			m_attr_key.Text = Common.GetText(2800032);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_CHICKEN_INTELLIGENCE:
			m_attr_key.Text = Common.GetText(2800033);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FOOD_ATTACK:
			m_attr_key.Text = Common.GetText(2800055);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FOOD_DEFENCE:
			m_attr_key.Text = Common.GetText(2800056);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FOOD_HPRATE:
			m_attr_key.Text = Common.GetText(2800057);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FOOD_MPRATE:
			m_attr_key.Text = Common.GetText(2800058);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FOOD_BOOK_NUM:
			m_attr_key.Text = Common.GetText(2800059);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_DROGRAN_BLOOD:
			m_attr_key.Text = Common.GetText(2800034);
			m_attr_value.Text = ((int)value).ToString();
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_LUCKY_FRUIT:
			m_attr_key.Text = Common.GetText(2800035);
			m_attr_value.Text = ((int)value).ToString();
			// Only this case shows the restore button, and only when the value is positive; every
			// other listed type hides it.
			btn_restore.SetActive(value > 0);
			break;
		case EnumAttr.ATTR_ARMOR_THROUGH_PERCENT:
			m_attr_key.Text = Common.GetText(2800037);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr= true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_ARMOR_THROUGH_VALUE:
			m_attr_key.Text = Common.GetText(2800038);
			m_attr_value.Text = ((int)value).ToString();
			isPercentAttr = false;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_PROJECTILE_DAMAGE_REDUCE:
			m_attr_key.Text = Common.GetText(2800039);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_MELEE_DAMAGE_RESUCE:
			m_attr_key.Text = Common.GetText(2800040);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FIX_DAMAGE_REDUCE:
			m_attr_key.Text = Common.GetText(2800042);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		case EnumAttr.ATTR_FIX_DAMAGE:
			m_attr_key.Text = Common.GetText(2800041);
			m_attr_value.Text = ((value * 100.0f).ToString("0.#")) + "%";
			isPercentAttr = true;
			btn_restore.SetActive(false);
			break;
		}

		// This check runs before the negative cap is clamped. The tag is appended after the
		// formatted text, so a crit rate of 0.5 against a 0.5 cap shows "50%" followed by a green
		// "(max)".
		if(value >= maxValue && maxValue != 0)
		{
			m_attr_value.Text  += "[22ff22](max)[-]";
		}

		if(maxValue != 0)
		{
			// A negative cap is shown in the tip as 0, or as "0%" for percent rows.
			if (maxValue < 0)
				maxValue = 0;

			if(isPercentAttr)
			{
				// The cap is formatted the same way as the row value, so the tip matches the row's
				// units.
				m_arg = (maxValue*100).ToString("0.#")+"%";
			}
			else
			{
				m_arg = maxValue.ToString();
			}
		}
	}

	/// <summary>
	/// The work happens only in the OK branch of the confirmation popup; cancelling changes
	/// nothing.
	/// </summary>
	void OnClickRestore (CButton button)
	{
		SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText(2800036), (PopFrameMediator.ClickType clickType) =>
		                                                            {
			if (clickType == PopFrameMediator.ClickType.clickOk)
			{
				int restoreItemID = 0;
				int restoreNum = 0;
				// Level and book counts are reset to zero outright, while tech-tree values are
				// lowered by the stored amount through AddExtraAttr with a negative value.
				switch(m_attrType)
				{
				case EnumAttr.ATTR_EXTRA_LEVEL:
					restoreItemID = 42000001;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst ().MyAvatarData.ExtraLevel = 0;
					break;
				case EnumAttr.ATTR_EXTRA_SKILL_LEVEL:
					restoreItemID = 42000002;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst ().MyAvatarData.ExtraSkillLevel = 0;
					break;
				case EnumAttr.ATTR_STRENGTH_USE_NUM:
					restoreItemID = 48000001;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst ().MyAvatarData.StrengthBookNum = 0;
					break;
				case EnumAttr.ATTR_AGILITY_USE_NUM:
					restoreItemID = 48000002;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst ().MyAvatarData.AgilityBookNum = 0;
					break;
				case EnumAttr.ATTR_INTELLIGENCE_USE_NUM:
					restoreItemID = 48000003;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst ().MyAvatarData.IntelligenceBookNum = 0;
					break;
				case EnumAttr.ATTR_CHICKEN_STRENGTH:
					restoreItemID = 45010001;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_STRENGTH_VALUE, -(int)m_value);
					break;
				case EnumAttr.ATTR_CHICKEN_AGILITY:
					restoreItemID = 45010001;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_AGILITY_VALUE, -(int)m_value);
					break;
				case EnumAttr.ATTR_CHICKEN_INTELLIGENCE:
					restoreItemID = 45010001;
					restoreNum = (int)m_value;
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_INTELLIGENCE_VALUE, -(int)m_value);
					break;
				case EnumAttr.ATTR_DROGRAN_BLOOD:
					restoreItemID = 45010008;
					// The returned count is the value divided by 10 and truncated, so a value of
					// 2505 gives 250 items.
					restoreNum = (int)(m_value / 10f);
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_MAXHP_VALUE, -(int)m_value);
					break;
				case EnumAttr.ATTR_LUCKY_FRUIT:
					restoreItemID = 43000020;
					// The returned count is truncated, so a value of 1499 gives 2 items, while the
					// attribute is still lowered by the full 1499.
					restoreNum = (int)(m_value / 500f);
					SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.AddExtraAttr(eTechAttr.TECH_ATTR_LUCK_VALUE, -(int)m_value);
					break;
				}
				// A type with no case leaves the ID at 0, so no item is granted and the row is
				// left as it is, but the avatar card is still rebuilt below.
				if (restoreItemID != 0)
				{
					SingletonObject<ItemManager>.GetInst().AddItem(restoreItemID, restoreNum, string.Empty, false);
					SingletonObject<HUDAwardMediator>.GetInst ().ShowAward (restoreItemID, 0, restoreNum);
					// Only this row's label and button are updated; other rows keep their old text
					// until UpdatePanel runs again.
					m_attr_value.Text = "0";
					btn_restore.SetActive(false);
				}
				// Rebuilds the avatar card after the stored value has changed, so later reads of
				// the card include the reduction.
				SingletonObject<AvatarDataManager>.GetInst().UpdateAvatarCard();
			}
		}, true);
	}

	/// <summary>
	/// The tip stays open only while the row is held: pressing opens it with the type and the cap
	/// text, and releasing closes it.
	/// </summary>
	void OnAttrPress (CButton button, bool pressed)
	{
		if (pressed)
		{
			// For rows built without a cap, m_arg is null here.
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(m_attrType, m_arg);
		}
		else
		{
			SingletonObject<AttrTipMediator>.GetInst().Close(null);
		}
	}

	/// <summary>
	/// Scales the row item uniformly on all three axes; the panel always passes 1.0 when adding
	/// rows.
	/// </summary>
	public void SetScale(float scale)
	{
		m_panel.ElementObj.transform.localScale = scale * Vector3.one;
	}
}
