/*
 * Runs the relic upgrade panel, which has three gem holes. Open keeps the load callback and starts
 * a blur effect. UpdatePanel creates a RelicsLoading. When it finishes, LoadRelicsCompleted draws
 * each hole through InitHoleInfo and SetHoleInfo, and OnTweenOpen then sets up mouse rotation. A
 * click or a held press on a hole goes through OnHolePress. That method spends a growing number of
 * gems, sends them via RequestUpRelice, starts a flying-gem GemComponent in AbsorbGem and redraws
 * that hole. Update ticks the loader, drops finished gem animations and fades out tip labels whose
 * timers have run out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class RelicsMediator : BaseMediator
{
	/// <summary>
	/// Seconds a hole's tip stays up after the latest click before Update fades it out; also used
	/// as the tip's fade-in duration.
	/// </summary>
	private const float WARN_ON_TIME = 2f;
	/// <summary>
	/// Fade-out duration of a tip label once its timer has expired.
	/// </summary>
	private const float WARN_OFF_TIME = 2f;

	private CUITexture _mTexture = null;
	private LoadUICallback m_callback = null;
	private CUITexture[] mGem = new CUITexture[3];
	private CLabel[] mGemValue = new CLabel[3];
	private CLabel[] mGemProgessLab = new CLabel[3];
	private CDynamicComponent _mDynamicComponent = null;
	private CButton _mClose = null;
	private CButton _spinwithmouse = null;
	/// <summary>
	/// Gem fly animations in progress; Update advances each one and drops it once its Update
	/// returns true, using mRemoveList as scratch space.
	/// </summary>
	private List<GemComponent> mComponentList = new List<GemComponent>();
	List<GemComponent> mRemoveList = new List<GemComponent>();
	private CLabel mMaxAttribute = null;
	private RelicsLoading _mRelicsLoading = null;
	/// <summary>
	/// Gems spent per press step; recomputed on every pressed call from the hold time and reset to
	/// 1 on release.
	/// </summary>
	private float _speedFactor = 1.0f;
	private CLabel[] mSbTip = new CLabel[3];
	/// <summary>
	/// True until the first pressed call of a hold records _startTime; set back to true on release
	/// so every hold restarts the ramp from zero.
	/// </summary>
	private bool _bStart = true;
	/// <summary>
	/// Scales the curve value into a gem count; the last curve key is 1 at 5 seconds, so a normal
	/// hold reaches 100 gems per step there.
	/// </summary>
	private int maxFactor = 100;
	private CLabel lab_name = null;
	/// <summary>
	/// Maps seconds held to a ramp factor: 0 at 0 s, 0.3 at 3 s, 1 at 5 s, with flat tangents at
	/// each key.
	/// </summary>
	private AnimationCurve mAnimationCurve = new AnimationCurve(new Keyframe[3]{new Keyframe(0f,0f,0f,0f), new Keyframe(3f, 0.3f,0f,0f), new Keyframe(5f,1f,0f,0f)});

	private CButton[] mHole = new CButton[3];
	private CProgressBar[] mBar = new CProgressBar[3];
	private CSprite[] mBarForeground = new CSprite[3];
	private UIEffectLineBar[] mLineBar = new UIEffectLineBar[3];
	private CLabel[] mAttribute = new CLabel[3];
	private GameObject[] mUplevel = new GameObject[3];
	/// <summary>
	/// Gem spend records built by OnHolePress and handed to ReliceManager in RequestUpRelice, which
	/// clears the list after each send.
	/// </summary>
	private List<stGemConsumeInfo> mstGemConsumeList = new List<stGemConsumeInfo>();

	private float _startTime;

	private UITweenControl<TweenScale> _mTweenScale = null;
	private UITweenControl<TweenPosition> _mTweenPosition = null;
	private UITweenControl<TweenAlpha> _mTweenAlpha = null;

	/// <summary>
	/// Tip state for one hole: the hole type, its tip label, and the timer that tells Update when
	/// to fade the label out.
	/// </summary>
	class PressOnWarn{
		public EnumGemHoleType mType;
		public CLabel mLabel;
		public Timer mTimer = new Timer();
	};

	/// <summary>
	/// Active tips, at most one per hole type, because RequestUpRelice reuses an existing entry for
	/// the same type.
	/// </summary>
	List<PressOnWarn> mWarn = new List<PressOnWarn> ();

	public RelicsMediator():base("panel_ui_relicsuplevel",
	                             new string[] { "component_gem"})
	{	
	}

	protected override void AddEvent()
	{
		base.AddEvent();
		_mTexture = panel.GetElementBase("(Texture)modle", true) as CUITexture;

	   
		for (int i = 0, count = mGemProgessLab.Length; i < count; i++)
		{
			mGemProgessLab[i] = panel.GetElementBase("(Label)progress" + (i + 1), true) as CLabel;
		}
		
		_mDynamicComponent = panel.GetElementBase("(DynamicComponent)relics", true)  as CDynamicComponent;
		
		mGemValue[0] = panel.GetElementBase("(Label)redvalue", true) as CLabel;
		mGemValue[1] = panel.GetElementBase("(Label)greenvalue", true) as CLabel;
		mGemValue[2] = panel.GetElementBase("(Label)yellowvalue", true) as CLabel;
		
		
		mGem[0] = panel.GetElementBase("(Texture)greenicon", true) as CUITexture;
		mGem[1] = panel.GetElementBase("(Texture)yellowicon", true) as CUITexture;
		mGem[2] = panel.GetElementBase("(Texture)redicon", true) as CUITexture;
		
		mHole[0] = panel.GetElementBase("(Button)holeclick1", true) as CButton;
		mHole[1] = panel.GetElementBase("(Button)holeclick2", true) as CButton;
		mHole[2] = panel.GetElementBase("(Button)holeclick3", true) as CButton;
		// Each hole reports both plain clicks and held presses; PressTime and IntervalTime set the
		// timing of the repeated OnHolePress calls while held.
		mHole[0].SetClickDelegate(OnHoleClick, 1182u, false, true);
		mHole[0].SetDurationPressDelegate(OnHolePress);
		mHole[0].PressTime = 0.2f;
		mHole[0].IntervalTime = 0.1f;
		mHole[1].SetClickDelegate(OnHoleClick, 1182u, false, true);
		mHole[1].SetDurationPressDelegate(OnHolePress);
		mHole[1].PressTime = 0.2f;
		mHole[1].IntervalTime = 0.1f;
		mHole[2].SetClickDelegate(OnHoleClick, 1182u, false, true);
		mHole[2].SetDurationPressDelegate(OnHolePress);
		mHole[2].PressTime = 0.2f;
		mHole[2].IntervalTime = 0.1f;
		
		mBar[0] = panel.GetElementBase("(ProgressBar)exp1", true) as CProgressBar;
		mBar[1] = panel.GetElementBase("(ProgressBar)exp2", true)	as	CProgressBar;
		mBar[2] = panel.GetElementBase("(ProgressBar)exp3", true) as	CProgressBar;
		mBarForeground[0] = panel.GetElementBase("(Sprite)Foreground1", true) as	CSprite;
		mBarForeground[1] = panel.GetElementBase("(Sprite)Foreground2", true) as	CSprite;
		mBarForeground[2] = panel.GetElementBase("(Sprite)Foreground3", true) as	CSprite;
		mAttribute[0] = panel.GetElementBase("(Label)attribute1", true) as	CLabel;
		mAttribute[1] = panel.GetElementBase("(Label)attribute2", true) as	CLabel;
		mAttribute[2] = panel.GetElementBase("(Label)attribute3", true) as	CLabel;
		mSbTip[0] = panel.GetElementBase("(Label)sbTip1", true) as CLabel;
		mSbTip[1] = panel.GetElementBase("(Label)sbTip2", true) as CLabel;
		mSbTip[2] = panel.GetElementBase("(Label)sbTip3", true) as CLabel;

		mUplevel[0] = panel.FindChild("center/uplevel1");
		mUplevel[1] = panel.FindChild("center/uplevel2");
		mUplevel[2] = panel.FindChild("center/uplevel3");

		mTexture1 = panel.GetElementBase("(Texture)hole1", true) as CUITexture;
		mTexture2 = panel.GetElementBase("(Texture)hole2", true) as CUITexture;
		mTexture3 = panel.GetElementBase("(Texture)hole3", true) as CUITexture;

		_spinwithmouse =  panel.GetElementBase("(Button)spinwithmouse", true) as CButton;
		_mClose = panel.GetElementBase("(Button)back", true) as CButton;
		_mClose.SetClickDelegate(OnCloseClick, 0u);
		mMaxAttribute = panel.GetElementBase("(Label)maxattribute", true) as CLabel;
		lab_name = panel.GetElementBase("(Label)name", true) as CLabel;

		// Shared tween controllers, reused for the tip fades, the hole entry animation and the
		// max-attribute fade-in.
		_mTweenScale = panel.GetTweenScale();
		_mTweenPosition = panel.GetTweenPosition();
		_mTweenAlpha = panel.GetTweenAlpha();
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
		// All three tip labels use the same text id.
		Common.SetStaticLabel(panel,"(Label)sbTip1",4400008);
		Common.SetStaticLabel(panel,"(Label)sbTip2",4400008);
		Common.SetStaticLabel(panel,"(Label)sbTip3",4400008);
	}
	private void OnCloseClick(CButton source)
	{
		// Returns to the home panel after closing this one.
		Close();
		SingletonObject<HomeMainMediator>.GetInst().Open();
	}

	/// <summary>
	/// Sends the pending gem spend for one hole, if there is any, and on a click (not a held
	/// repeat) shows that hole's tip. ReliceManager gets newTechID and exp by ref, so the caller
	/// reads the resulting level and exp from them. A tip entry that already exists only has its
	/// timer reset, so repeated clicks keep the tip visible without restarting its fade-in.
	/// </summary>
	void RequestUpRelice(EnumGemHoleType mType,ReliceContent reliceContent, ReliceTechContent reliceTechContent,	 ref int newTechID,ref int exp,bool isClick)
	{
		if (mstGemConsumeList.Count > 0)
		{
			var mReliceManager = SingletonObject< ReliceManager >.GetInst();
			mReliceManager.RequestUpRelice(reliceContent, reliceTechContent, mType, ref newTechID, ref exp, mstGemConsumeList);
			// Cleared right after sending, so the next step sends only its own spend.
			mstGemConsumeList.Clear();
			PressOnWarn warn = null;
			for(int i =0,count = mWarn.Count;i<count;i++){
				if(mWarn[i].mType == mType){
					warn = mWarn[i];
					break;
				}
			}

			if (isClick)
			{
				if(warn == null){
					warn = new PressOnWarn ();
					mWarn.Add(warn);
					warn.mType = mType;

					switch (mType){
					case EnumGemHoleType.GemHoleType_red:
						warn.mLabel = mSbTip[0];
						break;
					case EnumGemHoleType.GemHoleType_green:
						warn.mLabel = mSbTip[1];
						break;
					case EnumGemHoleType.GemHoleType_yellow:
						warn.mLabel = mSbTip[2];
						break;
					}

					// Fades in only when the entry is new; Update fades it out after the timer
					// expires and then removes the entry.
					_mTweenAlpha.Begin(warn.mLabel.ElementObj, 0f, 1f, WARN_ON_TIME,0.2f, AnimationCurveTool.CurveBaseType.SubCurve);

				}
				if(warn != null)
				{
					warn.mTimer.SetTimer(WARN_ON_TIME);
				}
			}
		}
	}
	/// <summary>
	/// Turns one click into a full press cycle: a pressed step with isClick true, then a release
	/// that resets the ramp. The hole's array index is cast to EnumGemHoleType, so index and enum
	/// value must line up.
	/// </summary>
	void OnHoleClick(CButton source)
	{
		for(int i=0,count = mHole.Length;i<count;i++){
			if(source.Equals(mHole[i])){
				OnHolePress(source,true,(EnumGemHoleType)i,true);
				OnHolePress(source,false,(EnumGemHoleType)i,true);
				break;
			}
		}
	}
	/// <summary>
	/// Entry point for held presses; finds the hole index the same way OnHoleClick does, leaving
	/// isClick false so no tip is shown.
	/// </summary>
	void OnHolePress(CButton source,bool pressed)
	{
		for(int i=0,count = mHole.Length;i<count;i++){
			if(source.Equals(mHole[i])){
				OnHolePress(source,pressed,(EnumGemHoleType)i);
				break;
			}
		}
	}

	/// <summary>
	/// On pressed, runs one upgrade step; on release, resets the ramp. The step reads the hole's
	/// level, exp and cost item, then stops if data is missing or the hole is maxed. Otherwise it
	/// spends gems, adds them to exp and sends them, then animates and redraws the hole.
	/// </summary>
	void OnHolePress(CButton source,bool pressed,EnumGemHoleType holeType,bool isClick = false)
	{
		int reliceId = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
		ReliceContent mReliceContent = HolderManager.m_ReliceHolder.GetStaticInfo(reliceId);
		if (pressed)
		{
			if (_bStart)
			{
				_startTime = Time.time;
				_bStart = false;
			}
		  
			// Example: held for 3 s gives f = 0.3 and _speedFactor 30; the first call of a hold
			// gives f = 0, which is clamped up to 1 below.
			float f = mAnimationCurve.Evaluate(Time.time - _startTime);
			_speedFactor = f * maxFactor;
			// A client flag multiplies the step by 100, so 30 becomes 3000.
			if (ClientMain.GetInst().QuickReliceUp)
				_speedFactor *= 100;

			_speedFactor = (_speedFactor < 1f)? 1f : _speedFactor;

			// Static, so this sets the fly speed of every gem animation; a full ramp gives 0.05.
			GemComponent.mSpeed = f * 0.05f;

			ReliceTechContent reliceTechContent = null;
			int reliceTechID = 0;
			int exp = 0;

			int costItemID = 0;
			switch (holeType)
			{
			case EnumGemHoleType.GemHoleType_red:
				reliceTechID = AvatarDataManager.GetInst().MyAvatarData.ReliceRedLevel;
				exp = AvatarDataManager.GetInst().MyAvatarData.ReliceRedExp;
				if (mReliceContent != null)
				{
					costItemID = mReliceContent.nFirstCostItem;
				}
				break;
			case EnumGemHoleType.GemHoleType_green:
				reliceTechID = AvatarDataManager.GetInst().MyAvatarData.ReliceGreenLevel;
				exp = AvatarDataManager.GetInst().MyAvatarData.ReliceGreenExp;
				if (mReliceContent != null)
				{
					costItemID = mReliceContent.nSecondCostItem;
				}
				break;
			case EnumGemHoleType.GemHoleType_yellow:
				reliceTechID = AvatarDataManager.GetInst().MyAvatarData.ReliceYellowLevel;
				exp = AvatarDataManager.GetInst().MyAvatarData.ReliceYellowExp;
				if (mReliceContent != null)
				{
					costItemID = mReliceContent.nThirdCostItem;
				}
				break;
			}
		 
			reliceTechContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceTechID);
			if (reliceTechContent == null || mReliceContent == null)
			{
				return;
			}
			else
			{
				// Max level means there is no next tech id and the current exp already fills this
				// level.
				if (reliceTechContent.nNextID == 0 && exp >= reliceTechContent.nNeedExp)
				{	//满级
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(4400011), Color.green, 2.0f);
					return;
				}
			}
			int itemNum = SingletonObject<ItemManager>.GetInst().GetItemNum(costItemID);
			// No gems of this type at all: show the missing-item tip and spend nothing.
			if (itemNum == 0)
			{
				ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(costItemID);
				if (content != null)
					SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4400010, new string[] { Common.GetText(content.Name) }), Color.green);
				return;
			}
			else
			{
				// If CostItem reports failure for the ramped amount, the same tip is shown and the
				// step is dropped before anything is sent.
				if (!SingletonObject< ItemManager >.GetInst().CostItem(costItemID, (int)_speedFactor, true))
				{
					ItemContent content = HolderManager.m_ItemHolder.GetStaticInfo(costItemID);
					if (content != null)
						SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetTextS(4400010,new string [] { Common.GetText(content.Name) }), Color.green);
					return;
				}
			}
			bool isLevelUp =false;
			int inCost = (int)_speedFactor;
			// exp is raised locally before sending; RequestUpRelice may overwrite both it and
			// newTechID through its ref arguments.
			exp = exp + inCost;
			stGemConsumeInfo mstGemConsumeInfo = new stGemConsumeInfo();
			mstGemConsumeInfo.uiGemId = (uint)costItemID;
			mstGemConsumeInfo.nNum = inCost;
			this.mstGemConsumeList.Add(mstGemConsumeInfo);

			int newTechID = 0;
			RequestUpRelice(holeType, mReliceContent, reliceTechContent, ref newTechID, ref exp,isClick);
			// A tech id that differs from the one read above counts as a level-up and plays the
			// level-up sound.
			if (newTechID != reliceTechID)
			{
				isLevelUp = true;
				SingletonObject<CMusicManager>.GetInst().CreateUISound(1183u);
			}
			// AbsorbGem runs after the spend, so its count label shows the reduced item total.
			AbsorbGem(holeType, costItemID);
			SetHoleInfo(mReliceContent, newTechID, exp, holeType, isLevelUp);
		}else
		{
			// Release ends the hold; the next pressed call starts the ramp from zero again.
			_bStart = true;
			_startTime = 0;
			_speedFactor = 1;
		}
	}


	
	/// <summary>
	/// Particle callback from SetHoleInfo; args[0] is the hole index and args[1] the fill as a
	/// float. It moves the bar's foreground particle to a fixed local offset and draws it one depth
	/// above the foreground. It then caches the bar's first UIEffectLineBar in mLineBar and sets
	/// its percent.
	/// </summary>
	private void SetLineBar(params object[] args)
	{
		// A missing or non-int first argument ends the call; index values other than 0 to 2 fall
		// through the switch with no effect.
		if (args == null || args.Length <= 0||!(args[0] is int)) { return; }
		
		UIEffectLineBar[] mCompleteLineBars = null;
		UIParticleRenderQuquq mWidget = null;
		int mHoleType = (int)args[0];
		switch (mHoleType)
		{
		case 0:
		case 1:
		case 2:
			if (mBarForeground[mHoleType].EffectObj != null && null != mBarForeground[mHoleType].EffectObj.EffectObj)
			{
				mBarForeground[mHoleType].EffectObj.EffectObj.transform.localPosition = new Vector3(-110f, 0f, 0f);
				mWidget = mBarForeground[mHoleType].EffectObj.EffectObj.GetComponent< UIParticleRenderQuquq>();
				if(null == mWidget)
				{
					mWidget = mBarForeground[mHoleType].EffectObj.EffectObj.AddComponent<UIParticleRenderQuquq>();
				}
				mWidget.Depth = mBarForeground[mHoleType].Depth + 1;
			}
			
			if (null != mBar[mHoleType].ElementObj)
			{
				mCompleteLineBars = mBar[mHoleType].ElementObj.GetComponentsInChildren<UIEffectLineBar>(true);
			}
			
			if (mCompleteLineBars != null && mCompleteLineBars.Length > 0)
			{
				float speedPercent = (float)args[1];
				mLineBar[mHoleType] = mCompleteLineBars[0];
				mLineBar[mHoleType].SetPercent(speedPercent);
				
				Transform mTempTrans = mLineBar[mHoleType].transform.Find("gaoliang");
				if(mTempTrans != null)
				{
					// The gaoliang child shows only while the bar is below full.
					if(speedPercent >= 1)
					{
						mTempTrans.gameObject.SetActive(false);
					}else
					{
						mTempTrans.gameObject.SetActive(true);
					}
				}
			}
			break;
		}
	}
	CUITexture mTexture1 = null;
	CUITexture mTexture2 = null;
	CUITexture mTexture3 = null;




	/// <summary>
	/// Level cap shown after the slash in each hole's progress label.
	/// </summary>
	private int maxLevel = 10;
	/// <summary>
	/// Redraws one hole from a tech id and exp: bar and line-bar fill, level label, attribute text
	/// and a fresh bar particle. On level-up it also updates the relic model and plays an effect.
	/// It then refreshes the all-full attribute text and the relic name, which do not depend on the
	/// hole.
	/// </summary>
	void SetHoleInfo(ReliceContent reliceContent, int reliceTechID, int exp, EnumGemHoleType mHoleType, bool isLevelUp)
	{
		ReliceTechContent reliceTechContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceTechID);
		if (reliceTechContent == null)
		{
			return;
		}
		// Fill is exp divided by the level's needed exp, then clamped: 45 of 100 gives 0.45, and
		// 130 of 100 gives 1.
		float curPercent = (float)exp / reliceTechContent.nNeedExp;
		curPercent = Mathf.Clamp(curPercent, 0f, 1f);
		
		CLabel lab = null;
		Transform mTempTrans = null;
		int idx = (int)mHoleType;
		
		if (idx >= 0 && idx < 3)
		{
			if (mBar != null && mBar[idx] != null)
			{
				this.mBar[idx].SetValue(curPercent);
			}
			if (mLineBar != null && null != mLineBar[idx])
			{
				mLineBar[idx].SetPercent(curPercent);
				mTempTrans = mLineBar[idx].transform.Find("gaoliang");
			}
			if (mGemProgessLab != null && mGemProgessLab[idx] != null)
			{
				lab = mGemProgessLab[idx];
			}
			string[] strArgs = new string[reliceTechContent.DescribeArgs.Count];
			for (int i = 0, count = reliceTechContent.DescribeArgs.Count; i < count; i++)
			{
				// Each argument is wrapped in colour tags so it shows in green inside the
				// description.
				strArgs[i] = "[22ff22]"+reliceTechContent.DescribeArgs[i].ToString()+ "[-]";
			}
			mAttribute[idx].Text = Common.GetTextS((uint)reliceTechContent.nDescribeID, strArgs);
		}
		// Shows the tech key modulo 100 as the level, so key 1007 gives "7/10".
		lab.Text = (reliceTechContent.Key % 100) + "/" + maxLevel;
		mBar[idx].SetValue(curPercent);
		// The old particle is released before the new one is created, so each bar keeps one
		// particle; SetLineBar receives the hole index and fill as its callback arguments.
		mBarForeground[idx].ReleaceParticle(eObjectDestroyType.Memory);
		mBarForeground[idx].CreateParticle((uint)10001702, SetLineBar, (int)mHoleType, curPercent);
		
		if (isLevelUp)
		{
			// A level with no next id is the last one; that picks the maxed relic model state and
			// effect 70000116 instead of 70000115.
			bool isMaxed = (reliceTechContent.nNextID == 0);
			_mRelicsLoading.UpdataRelice(isMaxed);
			_mRelicsLoading.PlayParticle(isMaxed ? (uint)70000116 : 70000115);
		}

		// The max attribute text turns green once ReliceManager reports all holes full, and grey
		// otherwise.
		if (SingletonObject<ReliceManager>.GetInst().IsAllFull())
		{
			mMaxAttribute.SetColor(new Color(34f / 255f, 1f, 34f / 255f));
		}
		else
		{
			mMaxAttribute.SetColor(new Color(122f / 255f, 122f / 255f, 122f / 255f));
		}
		string[] strArgs2 = new string[reliceContent.FullDescribeArgs.Count];
		for (int i = 0, count = reliceContent.FullDescribeArgs.Count; i < count; i++)
		{
			strArgs2[i] = "[22ff22]" + reliceContent.FullDescribeArgs[i].ToString() + "[-]";
		}
		mMaxAttribute.Text = "[ffffff]" + Common.GetText(4400009) + ":[-]" + Common.GetTextS((uint)reliceContent.nFullDescribeID, strArgs2);
		lab_name.Text = Common.GetText(reliceContent.nName);
	}

	/// <summary>
	/// Sets up one hole when the relic has loaded. It picks that hole's level, exp, cost item, icon
	/// texture, level-up object, tip label and target position. It then draws the hole via
	/// SetHoleInfo and plays the level-up object's entry tween.
	/// </summary>
	void InitHoleInfo(EnumGemHoleType mHoleType)
	{
		ReliceTechContent reliceTechContent = null;
		int reliceId = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
		ReliceContent reliceContent = HolderManager.m_ReliceHolder.GetStaticInfo(reliceId);
		int reliceTechID = 0;
		int exp = 0;
		int costItemID = 0;
		CUITexture tempTexture = null;
		GameObject tempPaticle = null;
		CLabel mTipLab = null;
		Vector3 mPosition = Vector3.zero;
		switch (mHoleType)
		{
		case EnumGemHoleType.GemHoleType_red:
			reliceTechID = AvatarDataManager.GetInst().MyAvatarData.ReliceRedLevel;
			exp = AvatarDataManager.GetInst().MyAvatarData.ReliceRedExp;
			costItemID = reliceContent.nFirstCostItem;
			tempTexture = mTexture1;
			tempPaticle = mUplevel[0];
			mTipLab = mSbTip[0];
			mPosition = new Vector3(-500.0f, -20.0f, 0);
			// A default jewel icon is loaded first; it is replaced below when the cost item has
			// its own icon.
			UITool.LoadIconTexture(mTexture1, "jewel_red", eResType.ItemOrEquip, null, true);
			break;
		case EnumGemHoleType.GemHoleType_green:
			reliceTechID = AvatarDataManager.GetInst().MyAvatarData.ReliceGreenLevel;
			exp = AvatarDataManager.GetInst().MyAvatarData.ReliceGreenExp;
			costItemID = reliceContent.nSecondCostItem;
			tempTexture = mTexture2;
			tempPaticle = mUplevel[1];
			mTipLab = mSbTip[1];
			mPosition = new Vector3(200.0f, -155.0f, 0);
			UITool.LoadIconTexture(mTexture2, "jewel_green", eResType.ItemOrEquip, null, true);
			break;
		case EnumGemHoleType.GemHoleType_yellow:
			reliceTechID = AvatarDataManager.GetInst().MyAvatarData.ReliceYellowLevel;
			exp = AvatarDataManager.GetInst().MyAvatarData.ReliceYellowExp;
			costItemID = reliceContent.nThirdCostItem;
			tempTexture = mTexture3;
			tempPaticle = mUplevel[2];
			mTipLab = mSbTip[2];
			mPosition = new Vector3(200.0f, 205.0f, 0);
			UITool.LoadIconTexture(mTexture3, "jewel_yellow", eResType.ItemOrEquip, null, true);
			break;
		}
		reliceTechContent = HolderManager.m_ReliceTechHolder.GetStaticInfo(reliceTechID);
		SetHoleInfo(reliceContent, reliceTechID, exp, mHoleType, false);
		tempTexture.Size = new Vector2(50, 50);
		
		ItemContent itemContent = HolderManager.m_ItemHolder.GetStaticInfo(costItemID);
		if (itemContent != null)
		{
			UITool.LoadIconTexture(tempTexture, itemContent.m_icon, eResType.ItemOrEquip, null, false);
		}
		// Tips start hidden; RequestUpRelice fades them in after a click.
		mTipLab.SetAlpha = 0.0f;
		tempPaticle.transform.localScale = Vector3.zero;
		// The object grows from zero scale while moving from (0, 0, 2000) to its hole position
		// over 0.5 s.
		_mTweenScale.Begin(tempPaticle,Vector3.zero,Vector3.one,0.5f,0,AnimationCurveTool.CurveBaseType.ConstantCurve,UITweener.Method.EaseInOut);
		_mTweenPosition.Begin(tempPaticle, new Vector3(0,0,2000),mPosition,0.5f,0,AnimationCurveTool.CurveBaseType.ConstantCurve,UITweener.Method.EaseInOut);
	}
	void RefreshInfo()
	{
		InitHoleInfo(EnumGemHoleType.GemHoleType_red);
		InitHoleInfo(EnumGemHoleType.GemHoleType_green);
		InitHoleInfo(EnumGemHoleType.GemHoleType_yellow);
	}
	
	/// <summary>
	/// Load-finished callback set in UpdatePanel. If the panel closed before loading ended, the
	/// loader is released and nothing is drawn.
	/// </summary>
	void LoadRelicsCompleted()
	{
		if (!this.IsOpen)
		{
			if (_mRelicsLoading != null)
			{
				_mRelicsLoading.Release(eObjectDestroyType.Memory);
				_mRelicsLoading = null;
			}
			return;
		}
		RefreshInfo();
		// When the shared position tween finishes, OnTweenOpen sets up rotation and fades in the
		// max attribute hidden below.
		_mTweenPosition.SetFinishCallBack(OnTweenOpen,true);
		int reliceId = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
		ReliceContent mReliceContent = HolderManager.m_ReliceHolder.GetStaticInfo(reliceId);
		if (mReliceContent != null)
		{
			mGemValue[0].Text = SingletonObject<ItemManager>.GetInst().GetItemNum(mReliceContent.nFirstCostItem).ToString();
			mGemValue[1].Text = SingletonObject<ItemManager>.GetInst().GetItemNum(mReliceContent.nSecondCostItem).ToString();
			mGemValue[2].Text= SingletonObject<ItemManager>.GetInst().GetItemNum(mReliceContent.nThirdCostItem).ToString();
		}
		mMaxAttribute.SetAlpha = 0.0f;

		if (m_callback != null)
		{
			// The caller's Open callback runs only after the relic has loaded and the holes have
			// been drawn.
			m_callback();
		}
		UITool.LoadIconTexture(mGem[0], "jewel_red", eResType.ItemOrEquip);
		UITool.LoadIconTexture(mGem[1], "jewel_green", eResType.ItemOrEquip);
		UITool.LoadIconTexture(mGem[2], "jewel_yellow", eResType.ItemOrEquip);
	}
   public override void OpenEffect()
   {
	  base.OpenEffect();
	  // The blur is applied to the orthographic UI camera; Close ends it.
	  Camera uiCamera = SingletonObject<UIManager>.GetInst().GetCamera(eUICameraType.OrthographicOne);
	  if(null != uiCamera)
	  {
		 SingletonObject<ImageEffectManager>.GetInst().CreateImageEffect( new ImageEffectParamFastBlur(uiCamera, 1, 3f, 0.25f, false, 0f, null, null), 8);
	  }

   }

	/// <summary>
	/// Adds RelicsSpinWithMouse to the spin button only if it is not there yet. It points the
	/// component at the loaded relic transform, using the relic's current rotation as the start.
	/// Then it fades in the max attribute.
	/// </summary>
	private void OnTweenOpen()
	{

		RelicsSpinWithMouse relicsSpin = _spinwithmouse.ElementObj.GetComponent< RelicsSpinWithMouse>();
		if(relicsSpin == null)
		{
			relicsSpin = _spinwithmouse.ElementObj.AddComponent<RelicsSpinWithMouse>();
		}
		if( null != _mRelicsLoading.GetRelicsTransform())
		{
			relicsSpin.initRotation = _mRelicsLoading.GetRelicsTransform().eulerAngles;
			relicsSpin.target = _mRelicsLoading.GetRelicsTransform();
		}
		_mTweenAlpha.Begin(mMaxAttribute.ElementObj,0.0f,1.0f,0.5f,0f,AnimationCurveTool.CurveBaseType.VariableCurve);
	}

	/// <summary>
	/// Starts a gem fly animation from the hole's gem icon and updates that gem's count label; from
	/// then on, Update advances and releases the component.
	/// </summary>
	void AbsorbGem(EnumGemHoleType holeType, int costItemID)
	{
		GemComponent gemComponent = null;
		GemComponent.Type type = GemComponent.Type.yellow;
		switch (holeType)
		{
		case EnumGemHoleType.GemHoleType_red:
			type = GemComponent.Type.red;
			gemComponent = new GemComponent(_mDynamicComponent, mGem[0]);
			mGemValue[0].Text = SingletonObject< ItemManager >.GetInst().GetItemNum(costItemID).ToString();
			break;
		case EnumGemHoleType.GemHoleType_green:
			type = GemComponent.Type.green;
			gemComponent = new GemComponent(_mDynamicComponent, mGem[1]);
			mGemValue[1].Text = SingletonObject<ItemManager>.GetInst().GetItemNum(costItemID).ToString();
			break;
		case EnumGemHoleType.GemHoleType_yellow:
			type = GemComponent.Type.yellow;
			gemComponent = new GemComponent(_mDynamicComponent, mGem[2]);
			mGemValue[2].Text = SingletonObject<ItemManager>.GetInst().GetItemNum(costItemID).ToString();
			break;
		}
		if (gemComponent != null)
		{
			gemComponent.Init(type);
			mComponentList.Add(gemComponent);
		}
	}
	
	/// <summary>
	/// Frees panel resources: resets the model texture, clears dynamic items and pending gem
	/// animations, and drops the hole textures.
	/// </summary>
	protected override void Release()
	{
		base.Release();
		this._mTexture.ResetTexture();
		_mDynamicComponent.ClearItem();
		mComponentList.Clear();
		mRemoveList.Clear();
		mTexture1.texture = null;
		mTexture2.texture = null;
		mTexture3.texture = null;
	}
	
	/// <summary>
	/// Ends the blur started in OpenEffect and releases the relic loader before the base close.
	/// </summary>
	public override void Close(CButton source = null)
	{
        SingletonObject<ImageEffectManager>.GetInst().CloseEffect(eImageEffect.FastBlur);

        if (_mRelicsLoading != null)
		{
			_mRelicsLoading.Release(eObjectDestroyType.Memory);
			_mRelicsLoading = null;
		}
		base.Close(source);
	}
	
	/// <summary>
	/// The callback is kept so LoadRelicsCompleted can call it after the relic has loaded.
	/// </summary>
	public override void Open(LoadUICallback callback = null)
	{
		base.Open(callback);
		this.m_callback = callback;
		this.OpenEffect();
	}
	
	/// <summary>
	/// Creates a new RelicsLoading for the current relic id; it draws into _mTexture and reports
	/// completion to LoadRelicsCompleted.
	/// </summary>
	protected override void UpdatePanel()
	{
		base.UpdatePanel();

		bool is_all_full = SingletonObject<ReliceManager>.GetInst().IsAllFull();
		int reliceId = SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice);
		_mRelicsLoading = new RelicsLoading(is_all_full);
		_mRelicsLoading.m_loadCallback = LoadRelicsCompleted;
		_mRelicsLoading.InitRelics((uint)reliceId);
		_mRelicsLoading.SetUITexture = _mTexture;
	}

	public override void Update()
	{
		base.Update();
		if (_mRelicsLoading != null)
		{
			_mRelicsLoading.Update();
		}

		// Finished animations are released in the first pass and removed in the second, so the
		// list is not changed while it is walked.
		if (mComponentList != null && mComponentList.Count > 0)
		{
			mRemoveList.Clear();
			for (int i = 0, count = mComponentList.Count; i < count; i++)
			{
				if (mComponentList[i].Update())
				{
					mComponentList[i].Release();
					mRemoveList.Add(mComponentList[i]);
				}
			}
			for (int i = 0, count = mRemoveList.Count; i < count; i++)
			{
				mComponentList.Remove(mRemoveList[i]);
			}
		}

		// Expired tips release their timer and fade out; removing them lets the next click create
		// a fresh entry that fades in again.
		if(mWarn != null && mWarn.Count >0 ){
			List<PressOnWarn> list = new List<PressOnWarn>();
			for(int i =0,count = mWarn.Count;i<count;i++){
				if(mWarn[i].mTimer.IsExpired(false) == true){
					list.Add(mWarn[i]);
					mWarn[i].mTimer.Release();
					_mTweenAlpha.Begin(mWarn[i].mLabel.ElementObj, 1f, 0f, WARN_OFF_TIME,0.2f, AnimationCurveTool.CurveBaseType.SubCurve);
				}
			}
			for(int i =0,count = list.Count;i<count;i++){
				mWarn.Remove(list[i]);
			}
		}
	}
}
