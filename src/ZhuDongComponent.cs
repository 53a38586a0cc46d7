/*
 * Shows one active skill slot with an icon, a level label, a locked-level hint and an add-level
 * button. SetSkill binds a SkillData and refreshes the whole display. The add-level button,
 * clicked or held, spends one skill point per level and raises the level both in the SkillData and
 * on the live Avatar. As in the passive slot, the skill button's Index holds "id$level" for the
 * press-and-hold tooltip.
 */
using System;
using UnityEngine;

public class ZhuDongComponent
{
	private SkillUpContent m_skillupContent;

	private CPanel m_panel;

	private CUITexture m_skillTexture;

	private CButton btn_skill;

	private CButton btn_addlevel;

	private CLabel lab_level;

	private CLabel lab_unlock;

	private SkillData m_skillData;

	private SkillPanel m_SkillPanel;

	public ZhuDongComponent(SkillPanel skillPanel, CDynamicComponent zhudongComponent)
	{
		this.m_SkillPanel = skillPanel;
		this.m_panel = zhudongComponent.AddItem("component_zhudong", true);
		this.m_skillTexture = (this.m_panel.GetElementBase("(Texture)zhudong", true) as CUITexture);
		this.btn_skill = (this.m_panel.GetElementBase("(Button)zhudong", true) as CButton);
		this.btn_skill.SetDurationPressDelegate(new DurationPressDelegate(this.OnSkillPress));
		this.btn_skill.IntervalTime = 10000f;
		this.btn_skill.PressTime = 0.2f;
		this.btn_addlevel = (this.m_panel.GetElementBase("(Button)addlevel", true) as CButton);
		this.btn_addlevel.SetClickDelegate(new ClickDelegate(this.OnClickAddLevel), 0u, false, true);
		this.btn_addlevel.SetDurationPressDelegate(new DurationPressDelegate(this.OnPressAddLevel));
		this.btn_addlevel.IntervalTime = 0.1f;
		this.btn_addlevel.PressTime = 0.2f;
		this.lab_level = (this.m_panel.GetElementBase("(Label)zhudonglevel", true) as CLabel);
		this.lab_unlock = (this.m_panel.GetElementBase("(Label)zhudonglevelnotenough", true) as CLabel);
	}

	private void OnPressAddLevel(CButton button, bool pressed)
	{
		// Each callback with pressed true adds one level just as a click does; a release does
		// nothing.
		if (pressed)
		{
			this.OnClickAddLevel(null);
		}
	}

	private void OnClickAddLevel(CButton button = null)
	{
		if (this.m_skillupContent == null || this.m_skillData == null)
		{
			return;
		}
		// The cap is SkillMostLevel plus the avatar's ExtraSkillLevel, e.g. 10 + 2 refuses at
		// level 12; running out of skill points is checked next, and either failure shows a red
		// tip and changes nothing.
		if (this.m_skillData.Level >= this.m_skillupContent.SkillMostLevel + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000079), Color.red);
			return;
		}
		if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint <= 0)
		{
			SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2000038), Color.red);
			return;
		}
		// The level and the point count change locally, then SetSkill redraws this slot and the
		// owning panel refreshes its point display.
		this.m_skillData.Level++;
		SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint--;
		this.SetSkill(this.m_skillData);
		if (this.m_SkillPanel != null)
		{
			this.m_SkillPanel.UpdateSkillPoint();
		}
		SkillUpContent staticInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(this.m_skillData.SkillUpID);
		if (staticInfo != null)
		{
			// Level 1 right after the increment means the skill was just learned: it is marked
			// new, and in battle it is also added to the avatar and the skill panel refreshed;
			// outside battle only the flag is set. Higher levels update the avatar's existing
			// skill.
			if (this.m_skillData.Level == 1)
			{
				this.m_skillData.IsNewSkill = true;
				if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Battle)
				{
					Avatar inst = SingletonObject<Avatar>.GetInst();
					CSkillupInfo skillUpInfo = new CSkillupInfo((ushort)this.m_skillData.Level, staticInfo, inst);
					inst.AddSkill((uint)staticInfo.SkillId[0], skillUpInfo);
					inst.UpdateSkillPanel();
				}
			}
			else
			{
				SingletonObject<Avatar>.GetInst().SetSkillLevel((uint)staticInfo.SkillId[0], (int)this.m_skillData.Level);
			}
		}
	}

	public void SetSkill(SkillData data)
	{
		if (data == null)
		{
			return;
		}
		this.m_skillData = data;
		// The displayed level is clamped to at least 1, so an unlearned skill still offers level 1
		// in the tooltip Index while level 0 grays the icon and hides the label.
		int num = SingletonObject<AvatarDataManager>.GetInst().GetExtraLevel((int)this.m_skillData.Level);
		if (num <= 0)
		{
			num = 1;
		}
		this.btn_skill.Index = this.m_skillData.SkillUpID.ToString() + "$" + num.ToString();
		this.m_skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(this.m_skillData.SkillUpID);
		if (this.m_skillupContent != null)
		{
			if (this.m_skillData.Level > 0)
			{
				this.m_skillTexture.SetGrayscale(false);
				this.lab_level.SetActive(true);
				this.lab_level.Text = "LV " + num.ToString();
			}
			else
			{
				this.m_skillTexture.SetGrayscale(true);
				this.lab_level.SetActive(false);
			}
			// The unlock hint shows the required player level while the avatar is below it.
			if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level < this.m_skillupContent.NeedLevel)
			{
				this.lab_unlock.SetActive(true);
				this.lab_unlock.Text = Common.GetTextS(2000078u, new object[]
				{
					this.m_skillupContent.NeedLevel
				});
			}
			else
			{
				this.lab_unlock.SetActive(false);
			}
			this.CheckAddlevelActive();
			UITool.LoadIconTexture(this.m_skillTexture, this.m_skillupContent.SkillIcon, eResType.Skill, null, true);
		}
	}

	public void CheckAddlevelActive()
	{
		if (this.m_skillData == null)
		{
			return;
		}
		// The button appears only when all three hold: a skill point is left, the level is below
		// the cap, and the player level meets NeedLevel; it reads m_skillupContent, so SetSkill
		// must have set it first.
		if (SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.LeftSkillPoint > 0 && this.m_skillData.Level < this.m_skillupContent.SkillMostLevel + SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.ExtraSkillLevel && SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level >= this.m_skillupContent.NeedLevel)
		{
			this.btn_addlevel.SetActive(true);
		}
		else
		{
			this.btn_addlevel.SetActive(false);
		}
	}

	public void Clear()
	{
		// Only the icon texture is cleared; the bound SkillData, the labels and the tooltip Index
		// stay.
		this.m_skillTexture.texture = null;
	}

	private void OnSkillPress(CButton button, bool pressed)
	{
		// Parses the same "id$level" Index as the passive slot: null or single-part values are
		// ignored, a press opens the tooltip and a release closes it.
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
