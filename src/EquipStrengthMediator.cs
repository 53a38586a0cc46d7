/*
 * Hub screen that shows three strengthening tiles over a blurred camera image. UpdatePanel
 * rebuilds the tiles in the order Switch, Hole, Jewel and starts the blur. Close tells each tile
 * to release its textures, empties both lists and ends the blur. Back closes the hub and opens
 * HomeMainMediator.
 */
using UnityEngine;
using System.Collections.Generic;                            

public class EquipStrengthMediator : ResourceMediator
{
	CButton      				  btn_back;
	CUITexture      			  tex_bg;

    CDynamicComponent			  m_equipStrengComponent;
	/// <summary>
	/// Keeps the tiles so Close can call Close on each one; it must be emptied together with the
	/// dynamic component.
	/// </summary>
	System.Collections.Generic.List<EquipStrengthComponent> m_equipStrengList = new System.Collections.Generic.List<EquipStrengthComponent>();
	
	public EquipStrengthMediator() 
        :base("panel_ui_equipstrength", true, true, false, new string[] { "component_equipstrength" })
	{
	}
	
	protected override void AddEvent()
	{
		base.AddEvent();
        btn_back						 = panel.GetElementBase("(Button)back", true) as CButton;
        btn_back.SetClickDelegate(OnClickBack);
        tex_bg                           = panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture;
		m_equipStrengComponent           = panel.GetElementBase("(DynamicComponent)equipstrength", true) as CDynamicComponent;
	}
	
	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
		Common.SetStaticLabel(panel, "(Label)title", LanguageManager.TEXT_3500001);
	}
	
	void OnClickBack(CButton button = null)
	{
		Close();
        SingletonObject<HomeMainMediator>.GetInst().Open();
	}

    public override void OpenEffect() //打开panel之前特效播放
    {
        // The blur is created only when the orthographic UI camera exists; otherwise nothing is
        // created.
        Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
        if (null != camera)
        {
            SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f,0.25f), 8);
        }
    }
	protected override void UpdatePanel()
	{
		base.UpdatePanel();
		UITool.LoadIconTexture(tex_bg, "title_ration", eResType.Public);
		OpenEffect(); 
		// Both lists are cleared before the tiles are added, so repeated updates do not stack
		// duplicate tiles.
		m_equipStrengComponent.ClearItem();
		m_equipStrengList.Clear();
		//重锻
		EquipStrengthComponent equipStrengComponent  = new EquipStrengthComponent(m_equipStrengComponent, eEquipStrengthType.Switch);
		m_equipStrengList.Add(equipStrengComponent);
		
		//熔炼
		equipStrengComponent  = new EquipStrengthComponent(m_equipStrengComponent, eEquipStrengthType.Hole);
		m_equipStrengList.Add(equipStrengComponent);
		
		//宝石
		equipStrengComponent  = new EquipStrengthComponent(m_equipStrengComponent, eEquipStrengthType.Jewel);
		m_equipStrengList.Add(equipStrengComponent);
		// Repositioning after all three tiles are added lays them out at once.
		m_equipStrengComponent.RepositionNow(true);
	}

	public override void Close(CButton source = null)
	{
		base.Close(source);
		for (int i = 0, length = m_equipStrengList.Count; i < length; i++)
		{
			m_equipStrengList[i].Close();
		}
		m_equipStrengList.Clear();
		m_equipStrengComponent.ClearItem();
		// The blur started in OpenEffect is ended here so it does not outlast the panel.
		SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);
	}
}
