/*
 * Runs the protect-up screen. When the panel updates, it loads the title background, blurs the
 * orthographic UI camera and builds one ProtectUpComponent for each eProtectUpType value 0 to 2 in
 * the dynamic list. CheckPrice forwards the current gold to those three entries, Close removes the
 * blur, and Release empties the list and frees the three jewel textures. The back button closes
 * this screen and opens the home screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProtectUpMediator : ResourceMediator
{
	private CButton btn_back;

	private CUITexture tex_bg;

	private CDynamicComponent m_dynamicComponent;

	private List<ProtectUpComponent> m_protectUplList = new List<ProtectUpComponent>();

	/// <summary>
	/// Registers the panel prefab and the component_protectup item that the list spawns.
	/// </summary>
	public ProtectUpMediator() : base("panel_ui_protectup", true, false, false, new string[]
	{
		"component_protectup"
	})
	{
	}

	protected override void AddEvent()
	{
		base.AddEvent();
		this.btn_back = (base.panel.GetElementBase("(Button)back", true) as CButton);
		this.btn_back.SetClickDelegate(new ClickDelegate(this.OnClickBack), 0u, false, true);
		this.tex_bg = (base.panel.GetElementBase("(Texture)texttipsbg", true) as CUITexture);
		this.m_dynamicComponent = (base.panel.GetElementBase("(DynamicComponent)protectup", true) as CDynamicComponent);
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
		Common.SetStaticLabel(base.panel, "(Label)choiceequip", 2930001);
	}

	protected override void UpdatePanel()
	{
		base.UpdatePanel();
		UITool.LoadIconTexture(this.tex_bg, "title_ration", eResType.Public, null, false);
		this.OpenEffect();
		this.InitData();
	}

	public void InitData()
	{
		// Each of the three types gets its own component, and the list is repositioned once after
		// all three are added.
		for (int i = 0; i < 3; i++)
		{
			ProtectUpComponent protectUpComponent = new ProtectUpComponent(this, this.m_dynamicComponent);
			protectUpComponent.SetProtectUp((eProtectUpType)i);
			this.m_protectUplList.Add(protectUpComponent);
		}
		this.m_dynamicComponent.RepositionNow(true);
	}

	public override void OpenEffect()
	{
		Camera camera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
		if (null != camera)
		{
			SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect(new ImageEffectParamFastBlur(camera, 1, 3f, 0.25f, false, 0f, null, null), 8);
		}
	}

	public override void Close(CButton source = null)
	{
		base.Close(source);
		SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur, null, false);
	}

	protected override void Release()
	{
		base.Release();
		this.m_dynamicComponent.ClearItem();
		this.m_protectUplList.Clear();
		UITool.ReleaseTexture("item_relicsjewel_red", eResType.ItemOrEquip);
		UITool.ReleaseTexture("item_relicsjewel_yellow", eResType.ItemOrEquip);
		UITool.ReleaseTexture("item_relicsjewel_green", eResType.ItemOrEquip);
	}

	public void CheckPrice(int currGold)
	{
		// Indexes 0 to 2 directly, so InitData must have filled the list before this is called.
		for (int i = 0; i < 3; i++)
		{
			this.m_protectUplList[i].CheckPrice(currGold);
		}
	}

	private void OnClickBack(CButton button = null)
	{
		this.Close(null);
		SingletonObject<HomeMainMediator>.GetInst().Open(null);
	}
}
