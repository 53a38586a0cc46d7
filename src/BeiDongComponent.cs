/*
 * Shows one passive skill slot. SetSkillData fills the icon, the level label, the forget button
 * and an optional particle from a SkillData, and SetSkillData(null) empties the slot. The skill
 * button keeps the skill-up ID and the displayed level in its Index as "id$level", and
 * OnSkillPress parses that to open the skill tooltip while the button is held and close it on
 * release. The forget button asks for confirmation, spends 200 diamonds through AvatarDataManager
 * and clears the slot once SkillManager accepts the forget.
 */
using System;
using UnityEngine;

public class BeiDongComponent
{
	private SkillData m_skillData;

	private CPanel m_panel;

	private CUITexture m_skillTexture;

	private CButton btn_skill;

	private CLabel lab_level;

	private CButton btn_forget;

	private BaseMediator m_parent;

	public BeiDongComponent(CDynamicComponent beidongComponent, BaseMediator parent)
	{
		this.m_parent = parent;
		this.m_panel = beidongComponent.AddItem("component_beidong", true);
		this.m_skillTexture = (this.m_panel.GetElementBase("(Texture)beidong", true) as CUITexture);
		this.btn_skill = (this.m_panel.GetElementBase("(Button)beidong", true) as CButton);
		this.btn_skill.SetDurationPressDelegate(new DurationPressDelegate(this.OnSkillPress));
		this.btn_skill.IntervalTime = 10000f;
		this.btn_skill.PressTime = 0.2f;
		this.lab_level = (this.m_panel.GetElementBase("(Label)beidonglevel", true) as CLabel);
		this.btn_forget = (this.m_panel.GetElementBase("(Button)forget", true) as CButton);
		this.btn_forget.SetClickDelegate(new ClickDelegate(this.OnClickForget), 0u, false, true);
		this.btn_forget.SetActive(false);
	}

	public void SetPosition(Vector3 position)
	{
		this.m_panel.ElementObj.transform.localPosition = position;
	}

	public void Clear()
	{
		// Blanks the icon, the level and the tooltip Index, but keeps m_skillData, the forget
		// button and any particle; SetSkillData(null) resets those as well.
		this.m_skillTexture.texture = null;
		this.m_skillTexture.Material = null;
		this.lab_level.Text = string.Empty;
		this.btn_skill.Index = string.Empty;
	}

	public void SetSkillData(SkillData skillData)
	{
		if (skillData == null)
		{
			this.btn_forget.SetActive(false);
			this.m_skillTexture.texture = null;
			this.m_skillTexture.Material = null;
			this.lab_level.Text = string.Empty;
			this.btn_skill.Index = string.Empty;
			this.m_skillData = null;
			this.m_skillTexture.ReleaceParticle(eObjectDestroyType.Memory);
			return;
		}
		this.btn_forget.SetActive(true);
		// The shown level comes from GetExtraLevel, and the same value goes into the tooltip
		// Index, e.g. SkillUpID 910005 with a displayed level of 4 gives "910005$4".
		int num = SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel((int)skillData.Level);
		this.btn_skill.Index = skillData.SkillUpID.ToString() + "$" + num.ToString();
		this.m_skillData = skillData;
		SkillUpContent staticInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(skillData.SkillUpID);
		if (staticInfo != null)
		{
			UITool.LoadShieldIcon(eResType.Skill, this.m_skillTexture, staticInfo.SkillIcon, eShieldHeadIconType.Round, null, false, new object[0]);
		}
		// The old particle is released on each call, so a slot reused for another skill loses its
		// earlier effect; integer division selects skills by ID range, e.g. 910005 / 10000 = 91
		// creates the effect, while 920005 gives 92 and does not.
		this.m_skillTexture.ReleaceParticle(eObjectDestroyType.Memory);
		if (skillData.SkillUpID / 10000 == 91)
		{
			this.m_skillTexture.CreateParticle(10000603u, new CUIEffectLoading.EffectLoadCompleteDelegate(this.OnLoadEffect), new object[0]);
		}
		this.lab_level.Text = "LV " + num.ToString();
	}

	private void OnLoadEffect(params object[] args)
	{
		// Runs once the particle has loaded: it resets the particle's scale and draws it one step
		// below the icon, e.g. icon depth 10 gives particle depth 9, adding the depth component if
		// the effect has none.
		if (this.m_skillTexture.EffectObj != null && this.m_skillTexture.EffectObj.EffectObj != null)
		{
			this.m_skillTexture.EffectObj.EffectObj.transform.localScale = Vector3.one;
			UIParticleRenderQuquq uIParticleRenderQuquq = this.m_skillTexture.EffectObj.EffectObj.GetComponent<UIParticleRenderQuquq>();
			if (null == uIParticleRenderQuquq)
			{
				uIParticleRenderQuquq = this.m_skillTexture.EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
			}
			uIParticleRenderQuquq.Depth = this.m_skillTexture.Depth - 1;
		}
	}

	private void OnClickForget(CButton button)
	{
		if (this.m_skillData == null)
		{
			return;
		}
		SkillUpContent staticInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(this.m_skillData.SkillUpID);
		if (staticInfo != null)
		{
			SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(9000092u, new object[]
			{
				200,
				Common.GetText(staticInfo.SkillName)
			}), delegate(PopFrameMediator.ClickType clickType)
			{
				// Short-circuit order matters: diamonds are checked only after OK is chosen,
				// ForgetSkill runs only if 200 are available, and the 200 are deducted and the
				// slot cleared only when ForgetSkill returns true.
				if (clickType == PopFrameMediator.ClickType.clickOk && SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-200, this.m_parent, true) && SingletonObject<SkillManager>.GetInst().ForgetSkill(this.m_skillData.Pos))
				{
					SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-200, true);
					this.SetSkillData(null);
				}
			}, true);
		}
	}

	private void OnSkillPress(CButton button, bool pressed)
	{
		// Index is split on '$' into the skill-up ID and the level; a null or single-part Index,
		// such as the empty one left by Clear, shows nothing. A press opens the tooltip at that
		// level and a release closes it.
		if (button.Index == null)
		{
			return;
		}
		string[] array = button.Index.Split(new char[]
		{
			'$'
		});
		if (array.Length < 2)
		{
			return;
		}
		SkillUpContent staticInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(MyConvert.Convert.ToInt32(array[0]));
		if (staticInfo == null)
		{
			return;
		}
		if (pressed)
		{
			SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(staticInfo, MyConvert.Convert.ToInt32(array[1]), 0);
		}
		else
		{
			SingletonObject<SkillTipMediator>.GetInst().Close(null);
		}
	}
}
