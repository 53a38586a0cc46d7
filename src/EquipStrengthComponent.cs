/*
 * Builds one tile of the equipment strengthening menu for a given type and loads its background
 * and title. On click it closes EquipStrengthMediator and opens the mediator for that type. A type
 * other than Switch, Hole and Jewel gets no background or title and does nothing on click.
 */
using UnityEngine;

public class EquipStrengthComponent
{
	eEquipStrengthType m_type;

	CUITexture      tex_titleBg;
    CUITexture      tex_bg;
    CLabel          lab_title;
	
	public EquipStrengthComponent(CDynamicComponent parent, eEquipStrengthType type)
    {
		m_type = type;
		CPanel panel = parent.AddItem("component_equipstrength");
        tex_titleBg                 = panel.GetElementBase("(Texture)titlebg", true) as CUITexture;
		tex_bg						= panel.GetElementBase("(Texture)bg", true) as CUITexture;
		// OnClickBg switches on m_type, which is already set above before the click handler is
		// attached.
		tex_bg.SetClickDelegate(OnClickBg);
		lab_title					= panel.GetElementBase("(Label)title", true) as CLabel;
		UITool.LoadIconTexture(tex_titleBg, "escort_title", eResType.Public);
		switch(type)
		{
		case eEquipStrengthType.Switch:
			UITool.LoadIconTexture(tex_bg, "equip_fumo", eResType.Public);
			lab_title.Text = Common.GetText(LanguageManager.TEXT_3500003);
			break;
		case eEquipStrengthType.Hole:
			UITool.LoadIconTexture(tex_bg, "equip_ronglian", eResType.Public);
			lab_title.Text = Common.GetText(LanguageManager.TEXT_3500004);
			break;
		case eEquipStrengthType.Jewel:
			UITool.LoadIconTexture(tex_bg, "card_xianji", eResType.Public);
			lab_title.Text = Common.GetText(LanguageManager.TEXT_3500005);
			break;
		}
    }
	
	void OnClickBg(CUITexture texture)
	{
		switch(m_type)
		{
		case eEquipStrengthType.Switch:
			SingletonObject<EquipStrengthMediator>.GetInst().Close();
			SingletonObject<EquipRemakeMediator>.GetInst().Open();
			break;
		case eEquipStrengthType.Hole:
			SingletonObject<EquipStrengthMediator>.GetInst().Close();
			SingletonObject<HoleMediator>.GetInst().Open();
			break;
		case eEquipStrengthType.Jewel:
			SingletonObject<EquipStrengthMediator>.GetInst().Close();
			SingletonObject<JewelMediator>.GetInst().Open();
			break;
		}
	}
	
	/// <summary>
	/// All three background textures are released whatever m_type is, so calling Close on any tile
	/// covers every background the tiles load. The shared escort_title texture is not released
	/// here.
	/// </summary>
	public void Close()
	{
		UITool.ReleaseTexture("equip_fumo", eResType.Public);
		UITool.ReleaseTexture("equip_ronglian", eResType.Public);
		UITool.ReleaseTexture("card_xianji", eResType.Public);
	}
}
