/*
 * Drives the player's special-weapon page. Init caches the panel's widgets and wires the evolve
 * and switch buttons, and UpdatePanel then refreshes the data view and rebuilds the 3D model
 * preview. InitData reads the avatar's weapon quality and experience and picks the current and
 * next WeaponAttrContent for that quality. It then shows either the experience and evolve
 * requirements with a toggle between the base and attribute views, or, once no next stage exists,
 * only the attribute view. SetAttr rebuilds the attribute lists as BaseAttrComponent rows, and a
 * successful evolve plays an effect on the model and redraws the data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponPanel
{
	private CPanel m_panel;

	private PlayerInfoMediator m_parentMediator;

	private CUITexture tex_weapon;

	private CProgressBar bar_exp;

	private CLabel lab_exp;

	private CLabel lab_name;

	private CLabel lab_weaponCondition;

	private CDynamicComponent m_materialComponent;

	private CDynamicComponent m_currAttrComponent;

	private CDynamicComponent m_nextAttrComponent;

	private CButton btn_evolve;

	private CButton btn_switch;

	private CLabel lab_weaponSoulCollect;

	private GameObject noEvolveObj;

	private GameObject EvolveObj;

	private GameObject m_baseObj;

	private GameObject m_attrObj;

	private GameObject m_currAttrObj;

	private GameObject m_nextAttrObj;

	/// <summary>
	/// Model preview renderer; InitModel creates it once, then releases and reuses it on each
	/// rebuild, and Close releases it as well.
	/// </summary>
	private EquipLoading m_equipLoading;

	public WeaponPanel()
	{
	}

	/// <summary>
	/// Must run before any other member, since every handler uses the widgets looked up here; the
	/// FindChild paths select the evolve and no-evolve halves and the base and attribute views that
	/// InitData toggles.
	/// </summary>
	public void Init(PlayerInfoMediator parentMediator, CPanel panel)
	{
		this.m_panel = panel;
		this.m_parentMediator = parentMediator;
		this.tex_weapon = (panel.GetElementBase("(Texture)weapon", true) as CUITexture);
		this.bar_exp = (panel.GetElementBase("(ProgressBar)weaponexp", true) as CProgressBar);
		this.lab_exp = (panel.GetElementBase("(Label)weaponexp", true) as CLabel);
		this.lab_name = (panel.GetElementBase("(Label)weaponname", true) as CLabel);
		this.lab_weaponCondition = (panel.GetElementBase("(Label)weaponcondition", true) as CLabel);
		this.m_materialComponent = (panel.GetElementBase("(DynamicComponent)weaponmaterialcomponent", true) as CDynamicComponent);
		this.lab_weaponSoulCollect = (panel.GetElementBase("(Label)weaponsoulcollect", true) as CLabel);
		this.m_currAttrComponent = (panel.GetElementBase("(DynamicComponent)weapon_current_attr", true) as CDynamicComponent);
		this.m_nextAttrComponent = (panel.GetElementBase("(DynamicComponent)weapon_next_attr", true) as CDynamicComponent);
		this.btn_evolve = (panel.GetElementBase("(Button)evolve", true) as CButton);
		this.btn_evolve.SetClickDelegate(new ClickDelegate(this.OnClickEvolve), 0u, false, true);
		this.btn_switch = (panel.GetElementBase("(Button)switchweapon", true) as CButton);
		this.btn_switch.SetClickDelegate(new ClickDelegate(this.OnClickSwitch), 0u, false, true);
		this.noEvolveObj = panel.FindChild("center/weapon/base/notjinjie");
		this.EvolveObj = panel.FindChild("center/weapon/base/jinjie");
		this.m_baseObj = panel.FindChild("center/weapon/base");
		this.m_attrObj = panel.FindChild("center/weapon/attr");
		this.m_currAttrObj = panel.FindChild("center/weapon/attr/current");
		this.m_nextAttrObj = panel.FindChild("center/weapon/attr/next");
	}

	private void OnClickEvolve(CButton button)
	{
		// A result of 0 is taken as success; the effect, the refresh and the sound happen only
		// once a model loader exists, that is after UpdatePanel has run InitModel.
		int num = SingletonObject<WeaponManager>.GetInst().WeaponEvolve();
		if (num == 0 && this.m_equipLoading != null)
		{
			GameObject equipBind = this.m_equipLoading.EquipBind;
			if (equipBind != null)
			{
				SingletonObject<CParticleManager>.GetInst().CreateBindEffect(70000114u, equipBind, true, false, null, false);
			}
			this.InitData();
			SingletonObject<CMusicManager>.GetInst().CreateUISound(1303u);
		}
	}

	private void OnClickSwitch(CButton button)
	{
		// Toggles between the base view and the attribute view; the current-attribute list is
		// repositioned when it becomes visible.
		if (this.m_baseObj.activeSelf)
		{
			this.m_baseObj.SetActive(false);
			this.m_attrObj.SetActive(true);
			this.m_currAttrComponent.RepositionNow(true);
		}
		else
		{
			this.m_baseObj.SetActive(true);
			this.m_attrObj.SetActive(false);
		}
	}

	private void InitData()
	{
		// Stops without changing any widget when the player entry or the special-weapon entry is
		// not found.
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent staticInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
		if (staticInfo == null)
		{
			return;
		}
		SpecialWeaponContent weaponInfo = HolderManager.m_SpecialWeaponHolder.GetStaticInfo(staticInfo.SpecialWeaponID);
		if (weaponInfo == null)
		{
			return;
		}
		byte weaponQuality = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponQuality;
		Color qualityColor = Common.GetQualityColor((byte)weaponQuality);
		// The name is wrapped in a color tag holding the quality color and closed with "[-]".
		string text = "[" + Common.GetColorString(qualityColor) + "]" + Common.GetText(weaponInfo.NameID) + "[-]";
		this.lab_name.Text = text;
		int num = 0;
		int nextAttrID = 0;
		// Each quality maps to its own attribute ID and the next quality's ID, e.g. Blue uses
		// BlueID now and PurpleID next; Red sets no next ID, so nextAttrID stays 0, and a quality
		// missing from the switch leaves both IDs at 0.
		switch ((eItemQuality)weaponQuality)
		{
		case eItemQuality.Normal:
			num = weaponInfo.WhiteID;
			nextAttrID = weaponInfo.GreenID;
			break;
		case eItemQuality.Green:
			num = weaponInfo.GreenID;
			nextAttrID = weaponInfo.BlueID;
			break;
		case eItemQuality.Blue:
			num = weaponInfo.BlueID;
			nextAttrID = weaponInfo.PurpleID;
			break;
		case eItemQuality.Purple:
			num = weaponInfo.PurpleID;
			nextAttrID = weaponInfo.GoldID;
			break;
		case eItemQuality.Gold:
			num = weaponInfo.GoldID;
			nextAttrID = weaponInfo.OrangeID;
			break;
		case eItemQuality.DarkGold:
			num = weaponInfo.OrangeID;
			nextAttrID = weaponInfo.RedID;
			break;
		case eItemQuality.Red:
			num = weaponInfo.RedID;
			break;
		}
		WeaponAttrContent currAttr = HolderManager.m_WeaponAttrHolder.GetStaticInfo(num);
		if (currAttr == null)
		{
			return;
		}
		int weaponExp = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponExp;
		WeaponAttrContent nextAttr = HolderManager.m_WeaponAttrHolder.GetStaticInfo(nextAttrID);
		// With a next stage, the bar shows progress toward its NeedExp, e.g. 150 exp against 200
		// gives 0.75 and the text "150 / 200".
		if (nextAttr != null)
		{
			this.bar_exp.SetValue((float)weaponExp / (float)nextAttr.NeedExp);
			this.lab_exp.Text = weaponExp.ToString() + " / " + nextAttr.NeedExp.ToString();
			// Enough experience switches to the evolve layout; the challenge description is
			// followed by a green status when WeaponChallengeSuccess is nonzero and by a red one
			// when it is zero.
			if (weaponExp >= nextAttr.NeedExp)
			{
				this.btn_evolve.SetActive(true);
				this.noEvolveObj.SetActive(false);
				this.EvolveObj.SetActive(true);
				byte weaponChallengeSuccess = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.WeaponChallengeSuccess;
				if (weaponChallengeSuccess != 0)
				{
					this.lab_weaponCondition.Text = Common.GetTextS((uint)nextAttr.ChallengeDescribeID, new object[]
					{
						nextAttr.ChallengeDescribeArg
					}) + "[22ff22](" + Common.GetText(5700015) + ")[-]";
				}
				else
				{
					this.lab_weaponCondition.Text = Common.GetTextS((uint)nextAttr.ChallengeDescribeID, new object[]
					{
						nextAttr.ChallengeDescribeArg
					}) + "[ff2222](" + Common.GetText(5700016) + ")[-]";
				}
				// Material rows are rebuilt from scratch, each one built from the first two values
				// of a MaterialList entry.
				this.m_materialComponent.ClearItem();
				int count = nextAttr.MaterialList.Count;
				for (int i = 0; i < count; i++)
				{
					RemakeMaterial remakeMaterial = new RemakeMaterial(this.m_materialComponent, nextAttr.MaterialList[i].list[0], nextAttr.MaterialList[i].list[1]);
				}
				this.m_materialComponent.RepositionNow(true);
				// The button stays visible but is grayed and ignores input while IsCanEvolve
				// reports a nonzero code.
				int evolveError = SingletonObject<WeaponManager>.GetInst().IsCanEvolve();
				if (evolveError != 0)
				{
					this.btn_evolve.SetGrayscale(true);
					this.btn_evolve.EnabledEvent(false);
				}
				else
				{
					this.btn_evolve.SetGrayscale(false);
					this.btn_evolve.EnabledEvent(true);
				}
			}
			else
			{
				this.btn_evolve.SetActive(false);
				this.noEvolveObj.SetActive(true);
				this.EvolveObj.SetActive(false);
				this.lab_weaponSoulCollect.Text = Common.GetText(5700002);
			}
			// Both attribute columns are filled and the base view is shown first, with the toggle
			// available.
			this.SetWeaponAtttr(currAttr, nextAttr);
			this.m_baseObj.SetActive(true);
			this.m_attrObj.SetActive(false);
			this.btn_switch.SetActive(true);
		}
		else
		{
			// No next stage: progress is measured against the current entry's NeedExp, the evolve
			// button and the toggle are hidden, and only the attribute view stays open, without a
			// next column.
			this.btn_evolve.SetActive(false);
			this.bar_exp.SetValue((float)weaponExp / (float)currAttr.NeedExp);
			this.lab_exp.Text = weaponExp.ToString() + " / " + currAttr.NeedExp.ToString();
			this.noEvolveObj.SetActive(true);
			this.EvolveObj.SetActive(false);
			this.lab_weaponSoulCollect.Text = Common.GetText(5700014);
			this.m_baseObj.SetActive(false);
			this.m_attrObj.SetActive(true);
			this.btn_switch.SetActive(false);
			this.SetWeaponAtttr(currAttr, null);
		}
	}

	private void InitModel()
	{
		int playerID = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.PlayerID;
		PlayerContent staticInfo = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
		if (staticInfo == null)
		{
			return;
		}
		SpecialWeaponContent weaponInfo = HolderManager.m_SpecialWeaponHolder.GetStaticInfo(staticInfo.SpecialWeaponID);
		if (weaponInfo == null)
		{
			return;
		}
		// An existing loader is released and reused rather than replaced.
		if (this.m_equipLoading != null)
		{
			this.m_equipLoading.Release(eObjectDestroyType.Memory);
		}
		else
		{
			this.m_equipLoading = new EquipLoading(true);
		}
		this.m_equipLoading.Init();
		this.m_equipLoading.m_bindPosOffset = weaponInfo.bindOffset;
		// The first position offset and the first rotation offset are always read; the second of
		// each is applied to the right side only when its list has more than one entry.
		this.m_equipLoading.m_leftPosOffset = new Vector3(weaponInfo.weaponPosOffset[0].list[0], weaponInfo.weaponPosOffset[0].list[1], weaponInfo.weaponPosOffset[0].list[2]);
		if (weaponInfo.weaponPosOffset.Count > 1)
		{
			this.m_equipLoading.m_rightPosOffset = new Vector3(weaponInfo.weaponPosOffset[1].list[0], weaponInfo.weaponPosOffset[1].list[1], weaponInfo.weaponPosOffset[1].list[2]);
		}
		this.m_equipLoading.m_leftRotationOffset = new Vector3(weaponInfo.weaponRotateOffset[0].list[0], weaponInfo.weaponRotateOffset[0].list[1], weaponInfo.weaponRotateOffset[0].list[2]);
		if (weaponInfo.weaponRotateOffset.Count > 1)
		{
			this.m_equipLoading.m_rightRotationOffset = new Vector3(weaponInfo.weaponRotateOffset[1].list[0], weaponInfo.weaponRotateOffset[1].list[1], weaponInfo.weaponRotateOffset[1].list[2]);
		}
		this.m_equipLoading.InitEquip(weaponInfo.ModelID);
		this.m_equipLoading.bSpinMouse = true;
		this.m_equipLoading.SetUITexture = this.tex_weapon;
		this.m_equipLoading.loadComplete = new BaseRenderAvatar.AllLoadCompleteDelegate(this.OnLoadFinish);
		this.m_equipLoading.GetCamera.depth = 21f;
		this.m_equipLoading.GetCamera.transform.localPosition = new Vector3(-1.2f, -0.4f, -2.08f);
	}

	public void UpdatePanel()
	{
		// Data is refreshed before the model is rebuilt.
		this.InitData();
		this.InitModel();
	}

	private void OnLoadFinish()
	{
	}

	private void SetWeaponAtttr(WeaponAttrContent curr, WeaponAttrContent next)
	{
		// The current column is always rebuilt; a null next clears and hides the next column.
		this.SetAttr(this.m_currAttrComponent, curr, false);
		if (next != null)
		{
			this.m_nextAttrObj.SetActive(true);
			this.SetAttr(this.m_nextAttrComponent, next, true);
		}
		else
		{
			this.m_nextAttrComponent.ClearItem();
			this.m_nextAttrObj.SetActive(false);
		}
	}

	private void SetAttr(CDynamicComponent parent, WeaponAttrContent attr, bool bNext)
	{
		// Clears the list, then adds one row for each tech string of every skill in each effect
		// whose first value is 1, looking up the skill-up entry by the effect's second value;
		// other effect kinds add nothing. Next-stage rows are wrapped in a green color tag, and
		// each extra description ID becomes a further untinted row.
		parent.ClearItem();
		int count = attr.EffectList.Count;
		for (int i = 0; i < count; i++)
		{
			if (attr.EffectList[i].list[0] == 1)
			{
				SkillUpContent staticInfo = HolderManager.m_SkillUpHolder.GetStaticInfo(attr.EffectList[i].list[1]);
				if (staticInfo != null)
				{
					int skillCount = staticInfo.SkillId.Count;
					for (int j = 0; j < skillCount; j++)
					{
						List<string> list = Common.GetTechStr(staticInfo.SkillId[j]);
						int techCount = list.Count;
						for (int k = 0; k < techCount; k++)
						{
							BaseAttrComponent attrComponent = new BaseAttrComponent(parent, bNext ? ("[22ff22]" + list[k] + "[-]") : list[k]);
						}
					}
				}
			}
		}
		int describeCount = attr.ExtraDescribeList.Count;
		for (int l = 0; l < describeCount; l++)
		{
			BaseAttrComponent describeComponent = new BaseAttrComponent(parent, Common.GetText(attr.ExtraDescribeList[l]));
		}
		parent.RepositionNow(true);
	}

	public void ResetLabelLanguage()
	{
		Common.SetStaticLabel(this.m_panel, "(Label)weaponsoul", 5700001);
		Common.SetStaticLabel(this.m_panel, "(Label)weapontip", 5700003);
		Common.SetStaticLabel(this.m_panel, "(Label)currweaponattr", 5700012);
		Common.SetStaticLabel(this.m_panel, "(Label)nextweaponattr", 5700013);
		this.btn_evolve.Text = Common.GetText(3800010);
	}

	public void Close()
	{
		// Empties the three lists and releases the model; the loader itself is kept so InitModel
		// can reuse it.
		this.m_materialComponent.ClearItem();
		this.m_currAttrComponent.ClearItem();
		this.m_nextAttrComponent.ClearItem();
		if (this.m_equipLoading != null)
		{
			this.m_equipLoading.Release(eObjectDestroyType.Memory);
		}
	}
}
