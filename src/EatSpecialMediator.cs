/*
 * Lists each id in the avatar's EatUnActiveSkillList as an EatSpecialComponent inside a scrollable
 * view. The list is rebuilt on every update and cleared on close.
 */
using UnityEngine;
public class EatSpecialMediator : BaseMediator
{
	CDynamicComponent m_monsterComponent;
	CButton btn_close;
	CUITexture m_titleBg;
	UIScrollView m_scrollView;

	public EatSpecialMediator()
		:base("panel_ui_eatSpecial", new string[] { "component_eat_special" })
	{
	}

	protected override void AddEvent()
	{
		base.AddEvent();
		m_monsterComponent = panel.GetElementBase("(DynamicComponent)m_viewcomponent", true) as CDynamicComponent;
		btn_close = panel.GetElementBase("(Button)close", true) as CButton;
		btn_close.SetClickDelegate(OnClickClose);
		m_titleBg = panel.GetElementBase("(Texture)titlebg", true) as CUITexture;
		// The scroll view sits on the parent of the dynamic component, so that hierarchy must stay
		// in place.
		m_scrollView = m_monsterComponent.ElementObj.transform.parent.GetComponent<UIScrollView>();
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
		Common.SetStaticLabel(panel, "(Label)title", LanguageManager.TEXT_7000003);
	}

	void OnClickClose(CButton button)
	{
		Close();
	}

	protected override void         UpdatePanel()
	{
		base.UpdatePanel();
		UITool.LoadIconTexture(m_titleBg, "title_ration", eResType.Public);
		m_monsterComponent.ClearItem();
		int index = 0;
		System.Collections.Generic.List<int> skilList = SingletonObject<Avatar>.GetInst().EatUnActiveSkillList;
		// index is passed by ref, so each component can change the value the next one receives.
		foreach(int key in skilList)
		{
			EatSpecialComponent EatSpecialComponent = new EatSpecialComponent(m_monsterComponent, "component_eat_special", key, ref index);
		}
		// The scroll position is reset after the rows are added and again on close, so a reopened
		// panel starts from its reset position.
		m_scrollView.ResetPosition();
	}

	public override void Close(CButton source = null)
	{
		base.Close(source);
		m_monsterComponent.ClearItem();
		m_scrollView.ResetPosition();
	}
}
