/*
 * Drives the hero selection screen. Open picks the last chosen hero (or 10101) and asks HomeScene
 * to load a 3D UI scene, and LoadSceneCallBack sets up the box, stage, camera and particle effects
 * before opening the panel. StartEffect tweens the box and the right-hand panel in; when the box's
 * rotation tween ends, OnStartEffectFinished builds the avatar and fills in the hero's details.
 * The left and right buttons step m_curSelectRole between 10101 and 10117, and each step rebuilds
 * the avatar and reruns CheckLocked, which shows either the enter group or the lock group and
 * records unlocks whose conditions are met. Entering the game and going back both call
 * ReleaseUIScene, which releases the avatar, the effects and the scene.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SelectRoleMediator : ResourceMediator
{
	CButton btn_back;
	CButton btn_enterGame;
	CButton btn_pay;
	CButton btn_left;
	CButton btn_right;

	CButton btn_tianfu;
	CButton[] btn_skills;
	
	CButton btn_strength;
	CButton btn_agility;
	CButton btn_intelligence;
	
	CButton btn_lock;

	CButton btn_heroGift;
	
	CLabel lab_name;
	CLabel lab_level;
	CLabel lab_describe;

	CLabel lab_strength_key;
	CLabel lab_agility_key;
	CLabel lab_intelligence_key;
	
	CLabel lab_strength_value;
	CLabel lab_agility_value;
	CLabel lab_intelligence_value;
	
	CLabel lab_lock;
	CLabel lab_costNum;
	CSprite spr_costcoin;
	CUITexture tex_tianfu;
	CUITexture[] tex_skills;
	CDynamicComponent m_bornEquipComponent;
	
	CUITexture tex_skillbg;
	CLabel lab_globalSkill;
	
	/// <summary>
	/// Loads and owns the hero model currently on display; CreateAvatar replaces it and
	/// ReleaseAvatar releases it and sets it to null.
	/// </summary>
	AvatarLoading avatarLoad;
	
	/// <summary>
	/// Children of the loaded UI scene root, found by name in LoadSceneCallBack. They stay null
	/// until that callback runs, which is why most scene steps check them first.
	/// </summary>
	GameObject cubeObject;
	GameObject stageObject;
	GameObject stageObject2;
	GameObject cameraObject;
	/// <summary>
	/// Parent objects of the lock button, the enter button and the cost label. CheckLocked always
	/// shows one of lockObj and unlockObj and hides the other, and it shows costObj only in the two
	/// currency cases.
	/// </summary>
	GameObject lockObj;
	GameObject unlockObj;
	GameObject costObj;
	
	CSound mCSound;
	
	TweenPosition twPosition;
	TweenScale twScale;
	TweenRotation twRotation;

	private Color quadFColor = new Color(0f, 0f, 0f, 0f);
	private Color quadToColor = new Color(0f, 0f, 0f, 60 / 255f);
	/// <summary>
	/// Rest pose of the box, applied in LoadSceneCallBack on every load; StartEffect then tweens
	/// from its own from values, not from this pose.
	/// </summary>
	private Vector3 startPosition = new Vector3(-1.967904f, -0.0639801f, 7.80528f);
	private Vector3 startRotation = new Vector3(0f, 48.45506f,0f);
	
	/// <summary>
	/// Stage particle handle and its config row; Open looks the config up once from the particle
	/// holder and reuses it on later opens.
	/// </summary>
	CObject m_ParticleObj;
	ParticleContent particleInfo;
	
	CObject m_smokerParticle;
	ParticleContent particleSmokerInfo;

	//相机
	Camera camera;

	/// <summary>
	/// Four child objects of the box; all are hidden on load and OnStartEffectFinished shows only
	/// the one at index 2.
	/// </summary>
	GameObject[] hezitexiao;
	Animation animationControl;

	TweenAlpha twAlpha;
	UIPanel rightPanel;
	/// <summary>
	/// The right panel starts 1000 units to the right and StartEffect slides it to x = 255 over 0.8
	/// seconds.
	/// </summary>
	Vector3 rightFromPosition = new Vector3(1000,0,0);
	Vector3 rightToPosition = new Vector3(255, 0, 0);

	/// <summary>
	/// Player ID of the hero on display. OnLeftClick and OnRightClick keep it within 10101 to
	/// 10117, and CheckLocked reads it, so it must be set before CreateAvatar runs.
	/// </summary>
	int m_curSelectRole;

	public SelectRoleMediator( )
		: base( "panel_ui_selectrole", false, true , true , "(Button)selectroleequip" )
	{
	}

	/// <summary>
	/// Looks up each widget by its path in the panel and wires the handlers. The skill, talent and
	/// attribute buttons use duration-press delegates, so holding one shows a tip and releasing it
	/// closes the tip.
	/// </summary>
	protected override void AddEvent()
	{
		base.AddEvent();
		
		btn_back = panel.GetElementBase( "(Button)back", true ) as CButton;
		btn_back.SetClickDelegate( OnBackClick );
		
		btn_enterGame = panel.GetElementBase( "(Button)ok", true ) as CButton;
		btn_enterGame.SetClickDelegate( OnEnterClick );
		
		btn_pay = panel.GetElementBase( "(Button)diamondresouce", true ) as CButton;
		
		btn_left = panel.GetElementBase( "(Button)last", true ) as CButton;
		btn_left.SetClickDelegate( OnLeftClick );
		
		btn_right = panel.GetElementBase( "(Button)next", true ) as CButton;
		btn_right.SetClickDelegate( OnRightClick );
		
		btn_tianfu = panel.GetElementBase( "(Button)tianfu", true ) as CButton;
		btn_tianfu.SetDurationPressDelegate(OnTianfuPress);
		btn_tianfu.IntervalTime = 10000;
		btn_tianfu.PressTime = 0.2f;
		
		btn_strength = panel.GetElementBase( "(Button)strength", true ) as CButton;
		btn_strength.SetDurationPressDelegate(OnStrengthPress);
		btn_strength.IntervalTime = 10000;
		btn_strength.PressTime = 0.2f;
		
		btn_agility = panel.GetElementBase( "(Button)agility", true ) as CButton;
		btn_agility.SetDurationPressDelegate(OnAgilityPress);
		btn_agility.IntervalTime = 10000;
		btn_agility.PressTime = 0.2f;
		
		btn_intelligence = panel.GetElementBase( "(Button)intelligence", true ) as CButton;
		btn_intelligence.SetDurationPressDelegate(OnIntelligencePress);
		btn_intelligence.IntervalTime = 10000;
		btn_intelligence.PressTime = 0.2f;
		
		btn_lock = panel.GetElementBase( "(Button)lock", true ) as CButton;
		btn_lock.SetClickDelegate( OnClickLock );
		
		lab_name = panel.GetElementBase( "(Label)name", true ) as CLabel;
		lab_level = panel.GetElementBase( "(Label)job", true ) as CLabel;
		lab_describe = panel.GetElementBase( "(Label)describe", true ) as CLabel;
		
		lab_strength_key = panel.GetElementBase( "(Label)strength", true ) as CLabel;
		lab_agility_key = panel.GetElementBase( "(Label)agility", true ) as CLabel;
		lab_intelligence_key = panel.GetElementBase( "(Label)intelligence", true ) as CLabel;
		
		lab_strength_value = panel.GetElementBase( "(Label)strengthvalue", true ) as CLabel;
		lab_agility_value = panel.GetElementBase( "(Label)agilityvalue", true ) as CLabel;
		lab_intelligence_value = panel.GetElementBase( "(Label)intelligencevalue", true ) as CLabel;
		
		spr_costcoin = panel.GetElementBase( "(Sprite)cost", true ) as CSprite;
		lab_lock = panel.GetElementBase( "(Label)lockcondition", true ) as CLabel;
		lab_costNum = panel.GetElementBase( "(Label)costnum", true ) as CLabel;
		// The cost, lock and enter widgets are toggled through their parent objects, so whatever
		// shares that parent shows or hides with them.
		costObj = lab_costNum.ElementObj.transform.parent.gameObject;
		lockObj = btn_lock.ElementObj.transform.parent.gameObject;
		unlockObj = btn_enterGame.ElementObj.transform.parent.gameObject;
		
		// rightPanel is the UIPanel above the lock group, so tweening it in StartEffect moves the
		// lock group and everything else under that panel.
		rightPanel = lockObj.transform.parent.GetComponent<UIPanel>();
		
		tex_tianfu = panel.GetElementBase( "(Texture)tianfu", true ) as CUITexture;
		m_bornEquipComponent = panel.GetElementBase( "(DynamicComponent)specialequip", true ) as CDynamicComponent;
		
		// There are exactly three skill slots; CreateAvatar fills at most the first three skills
		// of a hero and ignores the rest.
		tex_skills = new CUITexture[3];
		btn_skills = new CButton[3];
		for (int i = 0; i < 3; i++) {
			tex_skills[i] = panel.GetElementBase( "(Texture)skill" + (i + 1), true ) as CUITexture;
			btn_skills[i] = panel.GetElementBase( "(Button)skill" + (i + 1), true ) as CButton;
			btn_skills[i].SetDurationPressDelegate(OnSkillPress);
			btn_skills[i].IntervalTime = 10000;
			btn_skills[i].PressTime = 0.2f;
		}
		
		tex_skillbg = panel.GetElementBase( "(Texture)skillbg", true ) as CUITexture;
		lab_globalSkill = panel.GetElementBase( "(Label)globalskill", true ) as CLabel;
		
		btn_heroGift = panel.GetElementBase( "(Button)herogift", true ) as CButton;
		btn_heroGift.SetClickDelegate( OnClickHeroGift );
	}
	
	/// <summary>
	/// Opens the hero gift window and sets BuyCallback so a purchase hides the gift button on this
	/// screen.
	/// </summary>
	private void OnClickHeroGift( CButton button )
	{
		SingletonObject<HeroGiftMediator>.GetInst().Open();
		SingletonObject<HeroGiftMediator>.GetInst().BuyCallback = BuyCallback;
	}

	void BuyCallback()
	{
		btn_heroGift.SetActive(false);
	}
	
	/// <summary>
	/// Shows or hides the navigation and title widgets as one group, skipping any widget that is
	/// null. The hero gift button is only ever hidden here; OnStartEffectFinished shows it, and
	/// only after CheckPopupHeroGift passes.
	/// </summary>
	public void SetSomebtnActive( bool bActive )
	{
		if( btn_pay != null)
		{
			btn_pay.SetActive( bActive );
		}

		if (btn_redDiamond != null)
		{
			btn_redDiamond.SetActive(bActive);
		}

		if( btn_left != null)
		{
			btn_left.SetActive( bActive );
		}
		
		if( btn_right != null)
		{
			btn_right.SetActive( bActive );
		}
		
		if( btn_back != null)
		{
			btn_back.SetActive( bActive );
		}

		if( lab_name != null)
		{
			lab_name.SetActive( bActive );
		}
		
		if( lab_level != null)
		{
			lab_level.SetActive( bActive );
		}
		
		if( tex_skillbg != null)
		{
			tex_skillbg.SetActive( bActive );
		}
		if( lab_globalSkill != null)
		{
			lab_globalSkill.SetActive( bActive );
		}
		
		if(!bActive && btn_heroGift != null)
		{
			btn_heroGift.SetActive(bActive);
		}
	}

	/// <summary>
	/// Reapplies localized text. The three attribute key labels are set directly through their
	/// fields; the rest are set by path through Common.SetStaticLabel.
	/// </summary>
	protected override void ResetLabelLanguage() {
		base.ResetLabelLanguage();

		Common.SetStaticLabel(panel, "(Label)ok", 2000011);
		Common.SetStaticLabel(panel, "(Label)tianfu", 2000012);
		Common.SetStaticLabel(panel, "(Label)cost", 2000008);
		Common.SetStaticLabel(panel, "(Label)tips", 9000021);
		Common.SetStaticLabel(panel, "(Label)herogift", 4900020);
		Common.SetStaticLabel(panel, "(Label)equip", 9000094);

		if (lab_strength_key != null) {
			lab_strength_key.Text = Common.GetText(2000013);
		}
		if (lab_agility_key != null) {
			lab_agility_key.Text = Common.GetText(2000014);
		}
		if (lab_intelligence_key != null) {
			lab_intelligence_key.Text = Common.GetText(2000015);
		}

		Common.SetStaticLabel(panel, "(Label)skill", 1210001);
	}
	
	/// <summary>
	/// Starts an asynchronous load of the stage particle and does nothing if its config was not
	/// found. The object is kept in m_ParticleObj so ReleaceStageEffect can destroy it. Its name is
	/// the path with the effect folder prefix removed, so resources/effect/other/x becomes x.
	/// </summary>
	private void CreateStageEffect()
	{
		if( particleInfo == null )
		{
			return;
		}
		
		m_ParticleObj = new CObject( particleInfo.Path);
		m_ParticleObj.CallBack = new ObjectCallback(this.LoadStageEffectComplete );
		m_ParticleObj.ObjectType = eObjectType.Particle;
		m_ParticleObj.IsMemoryFactory = true;
		m_ParticleObj.Name = particleInfo.Path.Replace("resources/effect/other/", string.Empty);
		m_ParticleObj.LoadObject();
	}
	
	/// <summary>
	/// Destroys the stage particle through the memory destroy type. The handle itself is not
	/// cleared, so a later CreateStageEffect simply replaces it.
	/// </summary>
	private void ReleaceStageEffect()
	{
		if (m_ParticleObj != null)
		{
			m_ParticleObj.DestroyGameObject(eObjectDestroyType.Memory);
		}
	}
	
	
	
	/// <summary>
	/// Loads the smoke particle the same way CreateStageEffect loads the stage particle, keeping it
	/// in m_smokerParticle.
	/// </summary>
	private void CreateSmokerEffect()
	{
		if( particleSmokerInfo == null )
		{
			return;
		}
		
		m_smokerParticle = new CObject( particleSmokerInfo.Path);
		m_smokerParticle.CallBack = new ObjectCallback(this.LoadSmokerEffectComplete );
		m_smokerParticle.ObjectType = eObjectType.Particle;
		m_smokerParticle.IsMemoryFactory = true;
		m_smokerParticle.Name = particleSmokerInfo.Path.Replace("resources/effect/other/", string.Empty);
		m_smokerParticle.LoadObject();
	}

	/// <summary>
	/// Places the loaded smoke under the stage's parent rather than under the stage, so it does not
	/// inherit the stage's negative Y scale set in LoadSceneCallBack.
	/// </summary>
	private void LoadSmokerEffectComplete( GameObject effect, params object[] args )
	{
		if( effect != null && cubeObject != null)
		{
			effect.transform.parent = stageObject.transform.parent;
			effect.transform.localPosition = new Vector3(-0.82f, 1.058594f, 14.08799f);
			effect.transform.localEulerAngles = new Vector3(0, 0, 0);
			effect.transform.localScale = new Vector3(0.5f, 0.5f, 0.3f);
			effect.SetActive( true );
		}
	}
	
	private void ReleaceSmokerEffect()
	{
		if (m_smokerParticle != null)
		{
			m_smokerParticle.DestroyGameObject(eObjectDestroyType.Memory);
		}
	}
	
	/// <summary>
	/// Attaches the stage particle under stageObject with a 90 degree X rotation and a flattened Y
	/// scale, so it follows the stage's transform and is hidden whenever the stage is.
	/// </summary>
	private void LoadStageEffectComplete(GameObject effect, params object[] args)
	{
		if (effect != null && stageObject != null)
		{
			effect.transform.parent = stageObject.transform;
			effect.transform.localPosition = new Vector3(0, 0, 0.065f);
			effect.transform.localEulerAngles = new Vector3(90, 0, 0);
			effect.transform.localScale = new Vector3(1, 0.45f, 1);
			effect.SetActive( true );
		}
	}
	
	/// <summary>
	/// Entry point for the screen, and it does nothing while the battle scene reports Loading.
	/// Particle configs are fetched only the first time. The first hero shown is the last chosen
	/// one, or 10101 when LastChooseHero is 0. The 3D scene is requested only in the Normal state,
	/// and the panel itself opens from LoadSceneCallBack, so in any other state the panel does not
	/// open.
	/// </summary>
	public void Open()
	{
		eUISceneState iUISceneState = SingletonObject<BattleScene>.GetInst().UISceneState;
		if (iUISceneState == eUISceneState.Loading)
		{
			return;
		}
		
		if( particleInfo == null )
		{
			particleInfo = HolderManager.m_ParticleHolder.GetStaticInfo( 70000104 );
		}
		
		if( particleSmokerInfo == null )
		{
			particleSmokerInfo = HolderManager.m_ParticleHolder.GetStaticInfo( 70000107 );
		}
		
		int iLastChooseHero = SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero;
		if(iLastChooseHero != 0)
		{
			m_curSelectRole = iLastChooseHero;
		}
		else
		{
			m_curSelectRole = 10101;
		}

		if (iUISceneState == eUISceneState.Normal)
		{
			SingletonObject<HomeScene>.GetInst().LoadUIScene(100004u, new Vector3(1000, 3000, 0), new LoadDelegate(LoadSceneCallBack));
		}
	}
	
	/// <summary>
	/// Runs when the UI scene asset arrives. It scales the root by 1.6 and finds the box, the
	/// stage, the camera, the second stage and the background by child name. It prepares each of
	/// them hidden: the box at zero scale with autoplay off, and the stage hidden with its effects
	/// started. Only then does it play the opening sound and open the panel; the open delegate
	/// moves the right panel offscreen, hides the buttons and calls StartEffect.
	/// </summary>
	private void LoadSceneCallBack( string interim, UnityEngine.Object asset )
	{
		if (asset != null)
		{
			GameObject rootObj = asset as GameObject;
			rootObj.transform.localScale = new Vector3(1.6f, 1.6f, 1.6f);
			cubeObject = rootObj.transform.Find("3dsui_open").gameObject;
			stageObject = rootObj.transform.Find("shipan").gameObject;
			cameraObject = rootObj.transform.Find("Main Camera").gameObject;
			
			stageObject2 = rootObj.transform.Find("shipan02").gameObject;
			
			GameObject bgObj = rootObj.transform.Find("beijing").gameObject;
			// A BoxCollider is added to the background only when it does not already have one.
			if (bgObj != null)
			{
				BoxCollider bgCol = bgObj.GetComponent<BoxCollider>();
				if (bgCol == null)
				{
					bgCol = bgObj.AddComponent<BoxCollider>();
				}
			}
			hezitexiao = new GameObject[4];
			stageObject2.SetActive(false);
			if (cubeObject != null)
			{
				cubeObject.SetActive(false);
				cubeObject.transform.localScale = Vector3.zero;
				animationControl = cubeObject.GetComponent<Animation>();
				animationControl.playAutomatically = false;
				GameObject objcthezitexiao =  cubeObject.transform.Find("GameObject").gameObject;
				if(objcthezitexiao != null)
				{
					for (int i = 0; i < hezitexiao.Length; i++)
					{
						hezitexiao[i] = objcthezitexiao.transform.Find("hezitexiao"+(i+1)).gameObject;
						hezitexiao[i].SetActive(false);
					}
				}
			}
			
			if (stageObject != null)
			{
				stageObject.SetActive(false);
				stageObject.transform.localPosition = new Vector3(0.05f, 1.056152f, 13.96311f);
				stageObject.transform.localScale = new Vector3(0.5639597f, -0.44275f, 1.049745f);
				
				CreateStageEffect();
				CreateSmokerEffect();
			}
			
			if (cameraObject != null)
			{
				camera = cameraObject.GetComponent<Camera>();
				camera.depth = 0;
			}
		}
		// This reset runs even when the asset is null, using whatever box object an earlier load
		// left in cubeObject.
		if (cubeObject != null)
		{
			cubeObject.transform.localPosition = startPosition;
			cubeObject.transform.eulerAngles = startRotation;
		}
		
		PlayCubeMusic(1003u);
		Open(delegate(){
			rightPanel.transform.localPosition = rightFromPosition;
			rightPanel.transform.localEulerAngles = new Vector3(0f, 35f, 0f);
			SetSomebtnActive(false);
			StartEffect();
		});
	}

	/// <summary>
	/// Plays the intro. Over about 0.6 seconds the box grows from 0.3 to its final scale, drops
	/// from y = 1 to its resting spot and turns from 336.79 to 39.78 degrees of yaw. The right
	/// panel fades in after a 0.5 second delay and slides in over 0.8 seconds.
	/// OnStartEffectFinished is attached to the rotation tween as a one-shot, so the rest of the
	/// screen is built only when that rotation ends. With no box object none of this runs,
	/// including the panel tweens and the finish hook.
	/// </summary>
	void StartEffect()
	{
		Vector3 fromPosition = new Vector3(-1.967904f,1f,7.80528f);
		Vector3 toPosition = new Vector3(-1.568321f,-0.0639801f, 7.738132f);
		Vector3 fromRotation = new Vector3(0f, 336.79f, 0f);
		Vector3 toRotation = new Vector3(0f,39.78371f,0f);
		Vector3 FScale = new Vector3(0.3f, 0.3f, 0.3f);
		Vector3 TScale = new Vector3(1.5f, 1.102426f, 1.102426f);
		if(cubeObject != null)
		{
			twScale = TweenScale.Begin(cubeObject, 0.58f, TScale);
			twScale.from = FScale;
			twScale.delay = 0f;
			twScale.animationCurve = AnimationCurveTool.BaseCurve( AnimationCurveTool.CurveBaseType.AddCurve );
			twScale.method = UITweener.Method.EaseIn;
			if(!cubeObject.activeSelf)
			{
				cubeObject.SetActive(true);
			}
			// twPosition is reassigned below for the panel tween, so afterwards it refers to the
			// panel's tween, not the box's.
			twPosition = TweenPosition.Begin(cubeObject, 0.6f, toPosition);
			twPosition.from = fromPosition;
			twPosition.animationCurve = AnimationCurveTool.BaseCurve( AnimationCurveTool.CurveBaseType.AddCurve );
			twPosition.method = UITweener.Method.EaseIn;
			
			twRotation = TweenRotation.Begin(cubeObject, 0.6f, Quaternion.Euler(toRotation));
			twRotation.from = fromRotation;
			twRotation.animationCurve = AnimationCurveTool.BaseCurve( AnimationCurveTool.CurveBaseType.AddCurve );
			twRotation.method = UITweener.Method.EaseIn;
			EventDelegate.Add(twRotation.onFinished, this.OnStartEffectFinished, true);

			rightPanel.transform.localEulerAngles = new Vector3(0f, 35f, 0f);
			rightPanel.alpha = 0;
			twAlpha = TweenAlpha.Begin(rightPanel.gameObject, 0.3f, 1);
			twAlpha.from = 0;
			twAlpha.delay = 0.5f;

			// Shows the buttons again at 0.55 seconds, just after the panel fade begins at 0.5
			// seconds.
			SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.55f, DelayCallback, null);

			twPosition = TweenPosition.Begin(rightPanel.gameObject, 0.8f, rightToPosition);
			twPosition.from = rightFromPosition;

			QuadTween();
		}
	}

	/// <summary>
	/// Callback for the 0.55 second timer scheduled in StartEffect.
	/// </summary>
	private void DelayCallback(params object[] args)
	{
		SetSomebtnActive(true);
	}
	
	void QuadTween()
	{
	}
	
	/// <summary>
	/// Finishes the intro once the box's rotation tween ends. It closes the loading circle, builds
	/// the avatar, updates the arrow states for the current hero, plays the box's open clip and
	/// leaves only the third box effect showing.
	/// </summary>
	void OnStartEffectFinished()
	{
		SingletonObject<LoadingCircleMediator>.GetInst().Close();
		
		CreateAvatar(m_curSelectRole);
		SetSelectRole(m_curSelectRole);
		
		if (animationControl != null)
		{
			animationControl.Play("open");
		}
		
		for (int i = 0; i < hezitexiao.Length; i++)
		{
			hezitexiao[i].SetActive(false);
		}
		
		hezitexiao[2].SetActive(true);

		// The hero gift window opens only from the second qualifying visit on; on the first visit
		// the PlayerPrefs key is missing, so it is only written. For two SDK types the window also
		// waits until the app has run for 3600 seconds of real time. The gift button is shown
		// whenever the check passes, whether or not the window opened.
		if(CheckPopupHeroGift())
		{
			if(PlayerPrefs.HasKey(HeroGiftPopup))
			{
				if(SingletonObject<SDKManager>.GetInst().SDKType == eSDKType.Huawei || SingletonObject<SDKManager>.GetInst().SDKType == eSDKType.Oppo)
				{
					if(Time.realtimeSinceStartup >= 3600)
					{
						SingletonObject<HeroGiftMediator>.GetInst().Open();
					}
				}
				else
				{
					SingletonObject<HeroGiftMediator>.GetInst().Open();
				}
			}
			else
			{
				PlayerPrefs.SetString(HeroGiftPopup, "0");
			}

			btn_heroGift.SetActive(true);
		}

	}

	// 检查英雄礼包
	string HeroGiftPopup = "HeroGiftPopUp";
	/// <summary>
	/// Returns true when activities are on, shop entry 4002 exists, and none of the player's
	/// unlocked heroes matches a hero-unlock item in that shop. A match is the first item of a
	/// GetItem entry whose ScriptID is 31 and whose ScriptArg equals the hero's player ID. For
	/// example, if the shop holds items for heroes 10105 and 10106 and the player has unlocked
	/// 10105, the loops stop at that match and the result is false. A missing shop entry also gives
	/// false.
	/// </summary>
	bool CheckPopupHeroGift()
	{
		if(!CDNData.OpenActivity)
		{
			return false;
		}

		ShopContent shopInfo = HolderManager.m_ShopHolder.GetStaticInfo(4002);
		if(shopInfo != null)
		{
			List<UnLockheroData> unlockHeroes = SingletonObject<AvatarDataManager>.GetInst().ForverData.UnlockHeroList;
			bool isUnlockAllheros = false;
			for(int i=0;i<unlockHeroes.Count;i++)
			{
				if(isUnlockAllheros) break;
				for(int j=0;j<shopInfo.GetItem.Count;j++)
				{
					if(isUnlockAllheros) break;
					ItemContent item = HolderManager.m_ItemHolder.GetStaticInfo(shopInfo.GetItem[j].list[0]);
					if(null != item && 31 == item.ScriptID && unlockHeroes[i].PlayerID == MyConvert.Convert.ToInt32(item.ScriptArg))
					{
						isUnlockAllheros = true;
					}
				}
			}
			
			if(!isUnlockAllheros) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Rebuilds the model and all hero details for uiPlayerID from the player table. An existing
	/// model is released only while the stage is active; otherwise the current AvatarLoading is
	/// reused for the new hero. When the player row is missing, only the model is requested and the
	/// labels keep the previous hero's text. The method ends in CheckLocked, which reads
	/// m_curSelectRole rather than uiPlayerID.
	/// </summary>
	void CreateAvatar(int uiPlayerID)
	{
		if( stageObject != null)
		{
			if (stageObject.activeSelf && avatarLoad != null )
			{
				avatarLoad.Release(eObjectDestroyType.Memory);
				avatarLoad = null;
			}
			stageObject.SetActive(true);
		}
		
		if (avatarLoad == null)
		{
			avatarLoad = new AvatarLoading(true, true);
		}
		// loadComplete is set before CreatPartner starts the load, so the callback is already in
		// place when the load completes.
		avatarLoad.loadComplete = AvatarLoadComplete;
		avatarLoad.CreatPartner(uiPlayerID, 0);
		
		PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(uiPlayerID);
		if(playerContent != null)
		{
			lab_describe.Text = Common.GetText(playerContent.Describe);
			
			int skillupID = playerContent.Tianfu;
			SkillUpContent tianfuSkill = HolderManager.m_SkillUpHolder.GetStaticInfo(skillupID);
			if(tianfuSkill != null)
			{
				UITool.LoadIconTexture(tex_tianfu, tianfuSkill.SkillIcon, eResType.ItemOrEquip);
			}
			
			// Skill buttons carry "skillID$1" in Index; OnTianfuPress and OnSkillPress split it
			// back apart on '$'.
			btn_tianfu.Index = skillupID + "$1";

			//bornEquip
			m_bornEquipComponent.ClearItem();
			// With a starting equipment, the talent slot moves to x = -408 and the equipment slot
			// shows one copy whose second special is rolled by RandomEquipSpecial. Without one,
			// the talent slot sits at -305.5 and the equipment slot is hidden. The component is
			// cleared first in both cases.
			if( playerContent.BornEquip != 0 )
			{
				btn_tianfu.ElementObj.transform.parent.localPosition = new Vector3(-408,0,0);
				m_bornEquipComponent.ElementObj.transform.parent.gameObject.SetActive(true);
				EquipContent playerBornEquipContent = HolderManager.m_EquipHolder.GetStaticInfo(playerContent.BornEquip);
				if(playerBornEquipContent != null)
				{
					SelectRoleEquip selectRoleEquipComponent = new SelectRoleEquip(m_bornEquipComponent);
					ItemData bornEquipData = new ItemData(string.Empty);
					bornEquipData.ItemID = playerContent.BornEquip;
					bornEquipData.Num = 1;
					bornEquipData.ExtraSkill2 = SingletonObject<ItemManager>.GetInst().RandomEquipSpecial(playerBornEquipContent.EquipSpecialID2);
					selectRoleEquipComponent.SetEquipInfo(bornEquipData);
				}
				m_bornEquipComponent.RepositionNow(true);
			}
			else
			{
				btn_tianfu.ElementObj.transform.parent.localPosition = new Vector3(-305.5f,0,0);
				m_bornEquipComponent.ElementObj.transform.parent.gameObject.SetActive(false);
			}
			
			// Each attribute is shown as the first value followed by the second in green NGUI
			// color markup. For Strength {20, 3} the text is 20[00ff00] + 3[-], which displays as
			// 20 followed by a green "+ 3".
			lab_strength_value.Text = playerContent.Strength[0] + "[00ff00] + " + playerContent.Strength[1] + "[-]";
			lab_agility_value.Text = playerContent.Agility[0] + "[00ff00] + " + playerContent.Agility[1] + "[-]";
			lab_intelligence_value.Text = playerContent.Intelligence[0] + "[00ff00] + " + playerContent.Intelligence[1] + "[-]";
			
			List<int> skillupIDs = playerContent.SkillList;
			// At most three skills are shown; a missing skill row leaves that slot's old icon and
			// Index in place.
			for (int i = 0; i < skillupIDs.Count; i++)
			{
				if (i >= 3)
				{
					break;
				}
				
				SkillUpContent skillups = HolderManager.m_SkillUpHolder.GetStaticInfo( skillupIDs[i] );
				if (skillups == null)
				{
					continue;
				}
				
				UITool.LoadIconTexture(tex_skills[i], skillups.SkillIcon, eResType.Skill);
				btn_skills[i].Index = skillupIDs[i] + "$1";
			}
			
			lab_name.Text = Common.GetText(playerContent.NpcName);
			
			// A hero with no unlock record is shown as level 1.
			int heroLevel = 0;
			UnLockheroData unlockData = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetUnlockHeroData(uiPlayerID);
			if(unlockData != null)
			{
				heroLevel = unlockData.HeroLevel;
			}
		  else
			{
				heroLevel = 1;
			}
			
			lab_level.Text = "LV " + heroLevel;
			
			//globalskill
			SkillUpContent skillupContent = HolderManager.m_SkillUpHolder.GetStaticInfo(playerContent.GlobalSkillID);
			if(skillupContent != null)
			{
				lab_globalSkill.Text = SingletonObject<SkillManager>.GetInst().GetSkillDesArgs(skillupContent, 1);
			}
			
			// The global skill text and its background are grayed out while the hero is below
			// level 200.
			if(heroLevel < 200)
			{
				lab_globalSkill.SetColor(new Color(190/255f,190/255f,190/255f));
				tex_skillbg.SetGrayscale(true);
			}
			else
			{
				lab_globalSkill.SetColor(Color.white);
				tex_skillbg.SetGrayscale(false);
			}
			
			Color normalColor = new Color(253/255f,224/255f,115/255f);
			Color activeColor = new Color(0,255/255f,0);
			
			// MainAttr 1, 2 and 3 highlight strength, agility or intelligence in green and color
			// the other two with the normal color (253, 224, 115); 4 highlights all three. Any
			// other value leaves the previous colors.
			if (playerContent.MainAttr == 1)
			{
				if(lab_strength_key != null)
				{
					lab_strength_key.SetColor(activeColor);
				}
				if(lab_agility_key != null)
				{
					lab_agility_key.SetColor(normalColor);
				}
				if(lab_intelligence_key != null)
				{
					lab_intelligence_key.SetColor(normalColor);
				}
			}
			
			else if (playerContent.MainAttr == 2)
			{
				if(lab_strength_key != null)
				{
					lab_strength_key.SetColor(normalColor);
				}
				if(lab_agility_key != null)
				{
					lab_agility_key.SetColor(activeColor);
				}
				if(lab_intelligence_key != null)
				{
					lab_intelligence_key.SetColor(normalColor);
				}
			}
			
			else if (playerContent.MainAttr == 3)
			{
				if(lab_strength_key != null)
				{
					lab_strength_key.SetColor(normalColor);
				}
				if(lab_agility_key != null)
				{
					lab_agility_key.SetColor(normalColor);
				}
				if(lab_intelligence_key != null)
				{
					lab_intelligence_key.SetColor(activeColor);
				}
			}
			
			else if (playerContent.MainAttr == 4)
			{
				if(lab_strength_key != null)
				{
					lab_strength_key.SetColor(activeColor);
				}
				if(lab_agility_key != null)
				{
					lab_agility_key.SetColor(activeColor);
				}
				if(lab_intelligence_key != null)
				{
					lab_intelligence_key.SetColor(activeColor);
				}
			}
			
			CheckLocked();
		}
	}
	
	/// <summary>
	/// Sets the lock and enter groups for m_curSelectRole. When the data manager reports the hero
	/// as locked, the unlock condition picks the case. Achievement, difficulty and sponsor
	/// conditions unlock the hero on the spot once met, by adding an unlock record; until then they
	/// show a disabled lock button with the reason. The diamond and red diamond cases show the
	/// price on an enabled lock button, and the pay case shows the shop price. UpdatePanel and
	/// BuySpecialHeroCallback also call this, so a purchase made elsewhere is picked up on the next
	/// call.
	/// </summary>
	void CheckLocked()
	{
		PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(m_curSelectRole);
		if(playerContent == null)
		{
			return;
		}

		if(SingletonObject<AvatarDataManager>.GetInst().IsHeroLocked(m_curSelectRole))
		{
			switch((eUnlockHeroType)playerContent.UnLockCondition)
			{
			case eUnlockHeroType.Achieve:
				if(SingletonObject<AchieveManager>.GetInst().IsAchieveCompleted(playerContent.UnLockArg))
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);
					// Each unlock here builds a new UnLockheroData from the saved game data
					// string, sets level 1 and the new-player flag, and adds it through
					// AddUnlockHero.
					UnLockheroData unlockdata = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
					unlockdata.HeroLevel = 1;
					unlockdata.PlayerID = m_curSelectRole;
					unlockdata.IsNewPlayer = 1;
					
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockdata, true);
				}
				else
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);
					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					
					lab_lock.SetActive(true);
					AchieveContent achieveContent = HolderManager.m_AchieveHolder.GetStaticInfo(playerContent.UnLockArg);
					if (achieveContent != null) {
						lab_lock.Text = Common.GetTextS(2000020, Common.GetText(achieveContent.Name));
					}
				}
				break;
			case eUnlockHeroType.ForverDifficulty:
				int completeDifficlty = SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty;
				// Example: with UnLockArg 5, a player whose ForverDifficulty is 5 or more gets the
				// hero unlocked here; at 4 the lock text shows the required value of 5.
				if(completeDifficlty >= playerContent.UnLockArg)
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);

					UnLockheroData unlockdata = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
					unlockdata.HeroLevel = 1;
					unlockdata.PlayerID = m_curSelectRole;
					unlockdata.IsNewPlayer = 1;
					
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockdata, true);
				}
				else
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);
					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					
					lab_lock.SetActive(true);
					lab_lock.Text = Common.GetTextS(2000023, playerContent.UnLockArg);
				}
				break;
				
			case eUnlockHeroType.Diamond:
				lockObj.SetActive(true);
				unlockObj.SetActive(false);
				costObj.SetActive(true);
				btn_lock.SetGrayscale(false);
				btn_lock.Enabled = true;
				btn_lock.Text = Common.GetText(2000009);
				spr_costcoin.spriteName = "resource_diamond1";
				lab_costNum.Text = playerContent.UnLockArg.ToString();
				
				lab_lock.SetActive(false);
				
				// A hero with a ShopID also opens the special gift window while activities are on,
				// every time this case is reached; a purchase there reruns CheckLocked through
				// BuySpecialHeroCallback.
				if(playerContent.ShopID != 0 && CDNData.OpenActivity)
				{
					SingletonObject<SpecialHeroGiftMediator>.GetInst().OpenByShopID(playerContent.ShopID);
					SingletonObject<SpecialHeroGiftMediator>.GetInst().BuyCallback = BuySpecialHeroCallback;
				}
				break;
			case eUnlockHeroType.RedDiamond:
				lockObj.SetActive(true);
				unlockObj.SetActive(false);
				costObj.SetActive(true);
				btn_lock.SetGrayscale(false);
				btn_lock.Enabled = true;
				btn_lock.Text = Common.GetText(2000009);
				lab_costNum.Text = playerContent.UnLockArg.ToString();
				
				lab_lock.SetActive(false);
				spr_costcoin.spriteName = "item_dragondiamond1";
				break;
			case eUnlockHeroType.Sponsor:
				
				// Sponsor unlocks count the paid total and advertising sponsorship together, so
				// TotalPay 30 plus TotalAdvertisingSponsor 20 meets an UnLockArg of 50.
				if(SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalPay + SingletonObject<AvatarDataManager>.GetInst().ForverData.TotalAdvertisingSponsor >= playerContent.UnLockArg)
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);

					UnLockheroData unlockdata = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
					unlockdata.HeroLevel = 1;
					unlockdata.PlayerID = m_curSelectRole;
					unlockdata.IsNewPlayer = 1;
					
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockdata, true);
				}
				else
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);
					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					
					lab_lock.SetActive(true);
					lab_lock.Text = Common.GetTextS(2000022, playerContent.UnLockArg);
				}
				break;
			// The sign-in case uses the saved data's own IsHeroLocked and never adds an unlock
			// record here.
			case eUnlockHeroType.Signin:
				if(SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(m_curSelectRole))
				{
					lockObj.SetActive(true);
					unlockObj.SetActive(false);
					costObj.SetActive(false);
					btn_lock.SetGrayscale(true);
					btn_lock.Enabled = false;
					btn_lock.Text = Common.GetText(2000010);
					
					lab_lock.SetActive(true);
					lab_lock.Text = Common.GetText(2000007);
				}
				else
				{
					lockObj.SetActive(false);
					unlockObj.SetActive(true);
				}
				break;
			case eUnlockHeroType.Pay:
				lockObj.SetActive(true);
				unlockObj.SetActive(false);
				costObj.SetActive(false);
				btn_lock.SetGrayscale(false);
				btn_lock.Enabled = true;
				ShopContent shopContent = HolderManager.m_ShopHolder.GetStaticInfo(playerContent.UnLockArg);
				if (shopContent != null) {
					// The price gets a ¥ sign for Simplified Chinese and a $ sign for every other
					// language. If the shop row is missing, the button keeps its previous text.
					if (SingletonObject<CGameConfig>.GetInst().LanguageType == eLanguageType.SimpleChinese) {
						btn_lock.Text = Common.GetText(2000202) + " ¥ " + Common.GetShopPrice(shopContent);
					}
					else {
						btn_lock.Text = Common.GetText(2000202) + " $ " + Common.GetShopPrice(shopContent);
					}
				}
				lab_lock.SetActive(false);
				break;
			}
		}
		else
		{
			lockObj.SetActive(false);
			unlockObj.SetActive(true);

			// If the saved hero list still reports this hero as locked, a level 1 unlock record is
			// added.
			if(SingletonObject<AvatarDataManager>.GetInst().ForverData.IsHeroLocked(m_curSelectRole))
			{
				//英雄礼包解锁 直接解锁对应英雄
				UnLockheroData unlockdata = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
				unlockdata.HeroLevel = 1;
				unlockdata.PlayerID = m_curSelectRole;
				unlockdata.IsNewPlayer = 1;
				
				SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockdata, true);
			}
		}
	}
	/// <summary>
	/// Makes the loaded model spinnable and places it, and does nothing if the load produced no
	/// object. MuoseSpin is added once with speed 10 and this screen's camera; on a model that
	/// already has it, it is just re-enabled. The model is placed at (1000.1, 3001.82, 22.4), next
	/// to the (1000, 3000, 0) origin passed to LoadUIScene, at 0.8 scale.
	/// </summary>
	void AvatarLoadComplete()
	{
		if (avatarLoad == null || avatarLoad.avatarObj == null)
		{
			return;
		}

		MuoseSpin muoseSpinControl = avatarLoad.avatarObj.GetComponent<MuoseSpin>();
		if (muoseSpinControl == null)
		{
			muoseSpinControl = avatarLoad.avatarObj.AddComponent<MuoseSpin>();
			muoseSpinControl.speed = 10;
			muoseSpinControl.mCamera = camera;
		}
		else
		{
			muoseSpinControl.enabled = true;
		}
		avatarLoad.avatarObj.transform.localPosition = new Vector3(1000.1f, 3001.82f, 22.4f);
		avatarLoad.avatarObj.transform.localRotation = Quaternion.identity;
		avatarLoad.avatarObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		
		CharacterController characterController = avatarLoad.avatarObj.GetComponent<CharacterController>();
		if (characterController != null)
		{
			characterController.enabled = true;
		}
		if ( muoseSpinControl != null )
		{
			muoseSpinControl.enabled = true;
		}
	}
	
	/// <summary>
	/// Removes the model's BoxCollider before releasing the model, then hides the stage. The stage
	/// is hidden even when there was no model.
	/// </summary>
	private void ReleaseAvatar()
	{
		if (avatarLoad != null && avatarLoad.avatarObj != null)
		{
			BoxCollider avatarBoxCollider = avatarLoad.avatarObj.GetComponent<BoxCollider>();
			if (avatarBoxCollider != null)
			{
				UnityEngine.Object.Destroy(avatarBoxCollider);
			}
			avatarLoad.Release(eObjectDestroyType.Memory);
			avatarLoad = null;
		}
		if (stageObject != null)
		{
			stageObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Attaches the sound to cubeObject, so it relies on the scene being loaded; the new handle
	/// replaces any earlier one in mCSound.
	/// </summary>
	public void PlayCubeMusic(uint soundId)
	{
		mCSound = SingletonObject<CMusicManager>.GetInst().CreateSound(cubeObject, soundId, null);
	}
	
	/// <summary>
	/// Commits the choice and leaves for the home scene. If an offline hero is set and differs from
	/// the selected one, a message is shown and nothing else happens. Otherwise the player data is
	/// set up for the hero, the panel and its 3D scene are torn down, and the choice is saved as
	/// LastChooseHero for the next Open. The partner, weapon and UI scene factories then drop their
	/// cached memory, and the loader jumps from ChooseRole to Home and enters scene 1000.
	/// </summary>
	void OnEnterClick( CButton button )
	{
		int offlineHero = SingletonObject<AvatarDataManager>.GetInst().ForverData.OfflinePlayerID;
		if(offlineHero != 0 && offlineHero != m_curSelectRole)
		{
			SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetText(6300011));
			return;
		}
		
		SingletonObject<AvatarDataManager>.GetInst().InitNewPlayerData(m_curSelectRole);
		Close();
		ReleaseUIScene();
		SingletonObject<AvatarDataManager>.GetInst().ForverData.LastChooseHero = m_curSelectRole;
		SingletonObject<PartnerFactory>.GetInst().ClearAllMemory();
		SingletonObject<WeaponFactory>.GetInst().ClearAllMemory();
		SingletonObject<UiSceneFactory>.GetInst().ClearAllMemory();
		// 清理技能
		LoadHelp.RemoveAllSkillIcon();

		SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.ChooseRole, eGameState.Home, delegate() {
			SingletonObject<CHomeLoading>.GetInst().EnterScene(1000u, true);
		}, true);
	}
	
	/// <summary>
	/// Returns to the main menu; the 3D scene is released after the main mediator has been asked to
	/// open.
	/// </summary>
	void OnBackClick( CButton button )
	{
		Close();
		SingletonObject<MainMediator>.GetInst().Open(delegate() {
			SingletonObject<MainMediator>.GetInst().ShowMainMenu(true);
		});
		ReleaseUIScene();
	}
	
	/// <summary>
	/// Steps to the previous hero ID, and does nothing at 10101. SetSelectRole runs first so that
	/// CheckLocked, called from CreateAvatar, sees the new ID. Example: from 10102 it moves to
	/// 10101, and the left button turns gray and disabled.
	/// </summary>
	void OnLeftClick( CButton button )
	{
		if(m_curSelectRole <= 10101)
		{
			return;
		}
		SetSelectRole(m_curSelectRole - 1);
		CreateAvatar(m_curSelectRole);
	}
	
	/// <summary>
	/// Mirror of OnLeftClick with 10117 as the upper bound; for example, from 10116 it moves to
	/// 10117 and the right button is disabled.
	/// </summary>
	void OnRightClick( CButton button )
	{
		if(m_curSelectRole >= 10117)
		{
			return;
		}
		SetSelectRole(m_curSelectRole + 1);
		CreateAvatar(m_curSelectRole);
	}
	
	/// <summary>
	/// Acts on the raw unlock condition. A value of 2 asks to pay UnLockArg diamonds, 6 asks to pay
	/// UnLockArg red diamonds, and 5 opens the special gift window for the shop ID in UnLockArg.
	/// Any other value does nothing.
	/// </summary>
	void OnClickLock( CButton button )
	{
		PlayerContent playerContent = HolderManager.m_PlayerHolder.GetStaticInfo(m_curSelectRole);
		if (playerContent == null)
		{
			return;
		}
		if(playerContent.UnLockCondition == 2)
		{
			SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(2000019, playerContent.UnLockArg, Common.GetText(playerContent.NpcName)), delegate(PopFrameMediator.ClickType mClickType) {
				// Payment goes through only when OK is clicked and the balance check passes. The
				// amount is passed as a negative number, so an UnLockArg of 300 calls
				// AddDiamond(-300). The hero is then saved as unlocked at level 1, the enter group
				// replaces the lock group and the hero gift button is hidden.
				if (mClickType == PopFrameMediator.ClickType.clickOk
				    && SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-playerContent.UnLockArg, this))
				{
					SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-playerContent.UnLockArg);
					
					UnLockheroData unlockdata = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
					unlockdata.HeroLevel = 1;
					unlockdata.PlayerID = m_curSelectRole;
					unlockdata.IsNewPlayer = 1;
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockdata, true);
					
					lockObj.SetActive(false);
					unlockObj.SetActive(true);

					btn_heroGift.SetActive(false);
				}
			});
		}
		else if(playerContent.UnLockCondition == 5)
		{
			SingletonObject<SpecialHeroGiftMediator>.GetInst().OpenByShopID(playerContent.UnLockArg);
			SingletonObject<SpecialHeroGiftMediator>.GetInst().BuyCallback = BuySpecialHeroCallback;
		}
		else if(playerContent.UnLockCondition == 6) {
			SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(2000000, playerContent.UnLockArg, Common.GetText(playerContent.NpcName)), delegate(PopFrameMediator.ClickType mClickType) {
				// Same flow as the diamond case, using the red diamond balance.
				if (mClickType == PopFrameMediator.ClickType.clickOk
				    && SingletonObject<AvatarDataManager>.GetInst().CheckRedDiamond(-playerContent.UnLockArg, this))
				{
					SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(-playerContent.UnLockArg);
					
					UnLockheroData unlockdata = new UnLockheroData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.UnlockHero));
					unlockdata.HeroLevel = 1;
					unlockdata.PlayerID = m_curSelectRole;
					unlockdata.IsNewPlayer = 1;
					SingletonObject<AvatarDataManager>.GetInst().ForverData.AddUnlockHero(unlockdata, true);
					
					lockObj.SetActive(false);
					unlockObj.SetActive(true);

					btn_heroGift.SetActive(false);
				}
			});
		}
	}

	/// <summary>
	/// Rechecks the lock state after a special hero gift purchase.
	/// </summary>
	void BuySpecialHeroCallback()
	{
		CheckLocked();
	}
	
	/// <summary>
	/// Shows the talent tip while held and closes it on release. An Index of "id$1" splits into the
	/// skill ID and a value converted to a byte for SetSkillInfo. An Index without '$', or an ID
	/// with no skill row, is ignored. The last argument is 1 here and 0 in OnSkillPress.
	/// </summary>
	void OnTianfuPress(CButton button, bool pressed)
	{
		string skillIndex = button.Index;
		string[] skillIndexArgs = skillIndex.Split(new char[]{'$'});
		if(skillIndexArgs.Length < 2)
		{
			return;
		}
		SkillUpContent tianfuSkillContent = HolderManager.m_SkillUpHolder.GetStaticInfo( MyConvert.Convert.ToInt32(skillIndexArgs[0]) );
		if (tianfuSkillContent == null)
		{
			return;
		}
		
		if(pressed)
		{
			SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(tianfuSkillContent, MyConvert.Convert.ToByte(skillIndexArgs[1]), 1);
		}
		else
		{
			SingletonObject<SkillTipMediator>.GetInst().Close();
		}
	}
	
	/// <summary>
	/// Same as OnTianfuPress, for the three skill buttons; they share this handler and are told
	/// apart only by their Index.
	/// </summary>
	void OnSkillPress(CButton button, bool pressed)
	{
		string skillIndex = button.Index;
		string[] skillIndexArgs = skillIndex.Split(new char[]{'$'});
		if(skillIndexArgs.Length < 2)
		{
			return;
		}
		SkillUpContent skillContent = HolderManager.m_SkillUpHolder.GetStaticInfo( MyConvert.Convert.ToInt32(skillIndexArgs[0]) );
		if (skillContent == null)
		{
			return;
		}
		
		if(pressed)
		{
			SingletonObject<SkillTipMediator>.GetInst().SetSkillInfo(skillContent, MyConvert.Convert.ToByte(skillIndexArgs[1]), 0);
		}
		else
		{
			SingletonObject<SkillTipMediator>.GetInst().Close();
		}
	}
	
	/// <summary>
	/// Holding shows the strength attribute tip and releasing closes it; the agility and
	/// intelligence handlers below work the same way.
	/// </summary>
	void OnStrengthPress(CButton button, bool pressed)
	{
		if(pressed)
		{
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_STRENGTH, string.Empty);
		}
		else
		{
			SingletonObject<AttrTipMediator>.GetInst().Close();
		}
	}
	
	void OnAgilityPress(CButton button, bool pressed)
	{
		if(pressed)
		{
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_AGILITY, string.Empty);
		}
		else
		{
			SingletonObject<AttrTipMediator>.GetInst().Close();
		}
	}
	
	void OnIntelligencePress(CButton button, bool pressed)
	{
		if(pressed)
		{
			SingletonObject<AttrTipMediator>.GetInst().SetAttrInfo(EnumAttr.ATTR_INTELLIGENCE, string.Empty);
		}
		else
		{
			SingletonObject<AttrTipMediator>.GetInst().Close();
		}
	}

	/// <summary>
	/// Stores the ID, then grays out and disables whichever arrow has reached its bound: 10101 on
	/// the left, 10117 on the right. It loads nothing itself.
	/// </summary>
	void SetSelectRole(int uiID)
	{
		m_curSelectRole = uiID;

		if(m_curSelectRole <= 10101)
		{
			btn_left.Enabled = false;
			btn_left.SetGrayscale(true);
		}
		else
		{
			btn_left.Enabled = true;
			btn_left.SetGrayscale(false);
		}
		
		if(m_curSelectRole >= 10117)
		{
			btn_right.Enabled = false;
			btn_right.SetGrayscale(true);
		}
		else
		{
			btn_right.Enabled = true;
			btn_right.SetGrayscale(false);
		}
	}
	
	/// <summary>
	/// Reloads the skill background texture and rechecks the lock state whenever the panel
	/// refreshes.
	/// </summary>
	protected override void UpdatePanel()
	{
		base.UpdatePanel();

		UITool.LoadIconTexture(tex_skillbg, "title_ration", eResType.Public, null, false);
		CheckLocked();
	}
	
	/// <summary>
	/// Tears down the 3D screen. The box is hidden at zero scale as on load, the model and both
	/// particles are released, and then the HomeScene UI scene is exited. OnEnterClick and
	/// OnBackClick both call this after closing the panel.
	/// </summary>
	public void ReleaseUIScene()
	{
		if(cubeObject != null)
		{
			cubeObject.SetActive(false);
			cubeObject.transform.localScale = Vector3.zero;
		}
		ReleaseAvatar();
		ReleaceStageEffect();
		ReleaceSmokerEffect();
		SingletonObject<HomeScene>.GetInst().ExitUIScene();
	}
}
