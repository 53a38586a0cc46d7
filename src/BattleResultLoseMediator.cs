/*
 * Shows the defeat panel: it slides the panel in, plays a particle effect, and sets the tip text
 * and the refight and revive buttons according to the battle type. Revive costs come from the
 * current scene's ReviveCost. CheckReliveState decides whether paying means watching an ad or
 * spending currency. Two timers, polled in Update, can press buttons automatically: the continue
 * timer triggers a refight, and the revive timer triggers a revive under trusteeship.
 * OnClickRelive decides how to pay based on which cost child is active.
 */
using UnityEngine;

public class BattleResultLoseMediator : BaseMediator
{
	/// <summary>
	/// Seconds shown on the refight button before a refight starts automatically, used when
	/// FailContinue is set.
	/// </summary>
	private const int CONTINUE_TIME = 30;

	private GameObject m_failObj;

	private GameObject m_moveObj;

	private CLabel lab_tips;

	private CButton btn_exit;

	private CButton btn_relive;

	private CButton btn_refight;

	private CLabel lab_relive;

	private CSprite spr_costType;

	private uint particleID;

	/// <summary>
	/// One loader is kept and reused by CreateParticle across openings of the panel.
	/// </summary>
	private CUIEffectLoading effectLoad;

	/// <summary>
	/// The continue timer drives an automatic refight, and the revive timer drives an automatic
	/// revive. Update watches both.
	/// </summary>
	private Timer m_continueTimer;
	private Timer m_reviveTimer;

	private GameObject obj_diamondRelive;
	private GameObject obj_adRelive;

	public BattleResultLoseMediator()
		: base("panel_ui_battleresult_lose", null)
	{
		m_continueTimer = new Timer();
		m_reviveTimer = new Timer();
	}

	protected override void AddEvent()
	{
		base.AddEvent();
		// "fail" is the part that slides in, and "fail/victory" is the parent of the particle
		// effect.
		m_failObj = panel.ElementObj.transform.Find("fail/victory").gameObject;
		m_moveObj = panel.ElementObj.transform.Find("fail").gameObject;
		lab_tips = panel.GetElementBase("(Label)tips") as CLabel;
        btn_exit = (panel.GetElementBase("(Button)exit")) as CButton;
		btn_exit.SetClickDelegate(OnClickExit, 0u, false, true);
        btn_relive = (panel.GetElementBase("(Button)relive")) as CButton;
		btn_relive.SetClickDelegate(OnClickRelive, 0u, false, true);
        lab_relive = (panel.GetElementBase("(Label)reliveprice") as CLabel);
        spr_costType = (panel.GetElementBase("(Sprite)diamond")) as CSprite;
        btn_refight = (panel.GetElementBase("(Button)again")) as CButton;
		btn_refight.SetClickDelegate(OnClickRefight, 0u, false, true);

        // These are two alternative cost displays under the relive button. CheckReliveState turns
        // exactly one of them on.
        obj_diamondRelive = panel.FindChild("fail/(Button)relive/diamondrelive");
        obj_adRelive = panel.FindChild("fail/(Button)relive/adrelive");
	}

	protected override void ResetLabelLanguage()
	{
		base.ResetLabelLanguage();
		if(btn_exit != null)
		{
			btn_exit.Text = Common.GetText(2000036);
		}
	}

	protected override void UpdatePanel()
	{
		base.UpdatePanel();
		if(m_moveObj != null)
		{
			// Slides the panel from y = 1050 down to the origin over 0.5 seconds.
			TweenPosition pos = TweenPosition.Begin(m_moveObj, 0.5f, Vector3.zero);
			pos.from = new Vector3(0, 1050f, 0f);
			pos.method = UITweener.Method.EaseInOut;
			pos.animationCurve = AnimationCurveTool.BaseCurve(AnimationCurveTool.CurveBaseType.AddCurve);
		}

		if(btn_refight != null)
		{
			btn_refight.Text = Common.GetText(2600005);
		}

		// Both cost displays start hidden. Branches that offer a revive then call CheckReliveState
		// to turn one of them on.
		obj_adRelive.SetActive(false);
		obj_diamondRelive.SetActive(false);
		if(btn_relive != null)
		{
			btn_relive.Text = Common.GetText(2600004);
		}
		// The defeat particle is spawned 0.2 seconds after the panel updates.
		SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.2f, (object[] args) => {
			CreateParticle(10001502, m_failObj);
		});

		eBattleType battleType = SingletonObject<BattleScene>.GetInst().BattleType;
		if(battleType == eBattleType.Protect)
		{
			// In Protect battles the tip shows the challenge name in green plus a difficulty for
			// Mode 1, 2 or 3. Any other mode leaves the difficulty empty. Revive is offered only
			// while the player is dead and the protected NPC is still alive.
			int id = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
			var info = HolderManager.m_ChallengeHolder.GetStaticInfo(id);
			if(info != null)
			{
				string difficultName = string.Empty;
				if(info.Mode == 1)
				{
					difficultName = Common.GetText(1800002);
				}
				else if(info.Mode == 2)
				{
					difficultName = Common.GetText(1800003);
				}
				else if(info.Mode == 3)
				{
					difficultName = Common.GetText(1800004);
				}
				lab_tips.Text = Common.GetTextS(2600003,new object[]{ "[22ff22] " +  Common.GetText(info.Name) + " [-](" + difficultName +")" });
			}

			btn_refight.SetActive(true);
			if(SingletonObject<Avatar>.GetInst().IsDead() && !SingletonObject<BattleScene>.GetInst().ProtectNpc.IsDead())
			{
				btn_relive.SetActive(true);
				CheckReliveState();
			}
			else
			{
				btn_relive.SetActive(false);
			}
			if(SingletonObject<CGameConfig>.GetInst().FailContinue)
			{
				m_continueTimer.SetTimer(CONTINUE_TIME);
			}
		}
		else if(battleType == eBattleType.Tower)
		{
			int id = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
			var info = HolderManager.m_ChallengeHolder.GetStaticInfo(id);
			if(info != null)
			{
				// The floor number comes from the challenge ID: 2005 - 2001 + 1 shows floor 5.
				lab_tips.Text = Common.GetTextS(2600012,new object[]{ Common.GetText(info.Name), id - 2001 + 1 });
			}

			btn_refight.SetActive(true);
			btn_relive.SetActive(false);
		}
		else if(battleType == eBattleType.Forver)
		{
			// Endless mode always reads challenge 3001 for its name and shows the next floor,
			// ForverFloor + 1. Revive is always offered.
			var info = HolderManager.m_ChallengeHolder.GetStaticInfo(3001);
			if(info != null)
			{
				lab_tips.Text = Common.GetTextS(2600012,new object[]{ Common.GetText(info.Name), SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor + 1});
			}

			btn_refight.SetActive(true);
			btn_relive.SetActive(true);
			CheckReliveState();
			if(SingletonObject<CGameConfig>.GetInst().FailContinue)
			{
				m_continueTimer.SetTimer(CONTINUE_TIME);
			}				
		}
		else if(battleType == eBattleType.Challenge || battleType == eBattleType.Destiny ||
			battleType == eBattleType.PhypleMap || battleType == eBattleType.GodTomb || battleType == eBattleType.CityMaster)
		{
			// These types offer no refight. On PhypleMap under trusteeship, a 3-second revive
			// countdown starts so that Update revives without input. Battle types not listed in
			// any branch leave both buttons in their previous state.
			lab_tips.Text = string.Empty;
			btn_refight.SetActive(false);
			btn_relive.SetActive(true);
			CheckReliveState();
			if(battleType == eBattleType.PhypleMap && SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship)
			{
				m_reviveTimer.SetTimer(3f);
			}
		}

		SceneContent sceneContent = SingletonObject<BattleScene>.GetInst().SceneContent;
		// ReviveCost[0] is the currency kind (1 or 2) and ReviveCost[1] is the amount. With fewer
		// than two entries the cost display is left as it was, and any other kind keeps the
		// previous sprite.
		if(sceneContent != null && sceneContent.ReviveCost.Count >= 2)
		{
			if(sceneContent.ReviveCost[0] == 1)
			{
				spr_costType.spriteName = "resource_diamond1";
			}
			else if(sceneContent.ReviveCost[0] == 2)
			{
				spr_costType.spriteName = "item_dragondiamond1";
			}
			lab_relive.Text = sceneContent.ReviveCost[1].ToString();
		}
	}

	private void CheckReliveState()
	{
		// An ad is preferred whenever the SDK says one can play. Otherwise the currency cost is
		// shown.
		if(SingletonObject<SDKManager>.GetInst().IsCanPlayReviveAd())
		{
			obj_adRelive.SetActive(true);
			obj_diamondRelive.SetActive(false);
		}
		else
		{
			obj_adRelive.SetActive(false);
			obj_diamondRelive.SetActive(true);
		}
	}
	
	public override void Update()
	{
		base.Update();

		// Each frame the button text appends the whole seconds left in an orange colour tag, so
		// 12.7 seconds shows "12". On expiry the handler is called with a null button.
		if(m_continueTimer != null && m_continueTimer.IsStart())
		{
			if(btn_refight != null)
			{
				btn_refight.Text = Common.GetText(2600005) + "[ffaa00]" + (int)m_continueTimer.GetLeftTime() + "[-]";
			}
			if(m_continueTimer.IsExpired(false))
			{
				OnClickRefight(null);
			}
		}

		if(m_reviveTimer != null && m_reviveTimer.IsStart())
		{
			if(btn_relive != null)
			{
				btn_relive.Text = Common.GetText(2600004) + "[ffaa00]" + (int)m_reviveTimer.GetLeftTime() + "[-]";
			}
			if(m_reviveTimer.IsExpired(false))
			{
				OnClickRelive(null);
			}
		}
	}

	protected override void Release()
	{
		base.Release();
		m_continueTimer.Release();
		m_reviveTimer.Release();
	}

	private void CreateParticle(uint id, GameObject parent)
	{
		particleID = id;
		//传入一个0的特效ID的话，不做特效处理
		if(particleID == 0)
		{
			return;
		}
		// The first call creates the loader with SetParticleRenderQueue as its callback. Later
		// calls reload only when the effect is neither freed nor already loaded, so a loaded
		// effect is not loaded twice.
		if(effectLoad == null)
		{
			effectLoad = new CUIEffectLoading(particleID, parent, SetParticleRenderQueue, null);
			effectLoad.LoadUIEffect();
		}
		else
		{
			if(effectLoad.EffectStage == CUIEffectLoading.EffectType.Free || effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadComplete)
			{
				return;
			}
			effectLoad.LoadUIEffect();
		}
	}

	private void SetParticleRenderQueue(params object[] args)
	{
		// Adds 10000 to every render queue value under the effect, so 3000 becomes 13000.
		if(null != effectLoad.EffectObj)
		{
			var rendererQueueManages = effectLoad.EffectObj.GetComponentsInChildren<UIEffectRendererQueueManage>();
			for(int index = 0, length = rendererQueueManages.Length; index < length; index ++)
			{
				rendererQueueManages[index].RendererQueue = 10000 + rendererQueueManages[index].RendererQueue;
			}
		}
	}

	private void OnClickExit(CButton button)
	{
		// Challenge 5001 asks for confirmation before leaving. Every other battle releases the
		// scene at once and loads home scene 1000.
		if(SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID == 5001)
		{
			SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetText((uint)9000034), (PopFrameMediator.ClickType clickType) => {
				if(clickType == PopFrameMediator.ClickType.clickOk)
				{
					SingletonObject<BattleScene>.GetInst().Release();
                    SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Home, () => {
                        SingletonObject<CHomeLoading>.GetInst().EnterScene(1000u, true);
                    }, true, "0");
                }
			}, true);
		}
		else
		{
			SingletonObject<BattleScene>.GetInst().Release();
            SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Home, () => {
                SingletonObject<CHomeLoading>.GetInst().EnterScene(1000u, true);
            }, true, "0");
        }
	}

	private void OnClickRelive(CButton button)
	{
		// The payment path follows whichever cost display CheckReliveState left active. On success
		// the panel closes, the battle HUD is reopened if needed, and then Revive runs.
		if(obj_diamondRelive.activeSelf)
		{
			SceneContent sceneContent = SingletonObject<BattleScene>.GetInst().SceneContent;
			if(sceneContent != null && sceneContent.ReviveCost.Count >= 2)
			{
				if(sceneContent.ReviveCost[0] == 1)
				{
					// On insufficient diamonds, trusteeship is switched off and the revive timer
					// is released.
					if(!SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-sceneContent.ReviveCost[1],this, true))
					{
						SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship = false;
						m_reviveTimer.Release();
						return;
					}

					if(SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-sceneContent.ReviveCost[1], true))
					{
						Close();
						if(!SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
						{
							SingletonObject<BattleInfoMediator>.GetInst().Open();
						}
						
						Revive();
					}
				}
				else if(sceneContent.ReviveCost[0] == 2)
				{
                    // Kind 2 always asks for confirmation first, even when the revive timer
                    // triggered it, and then checks and spends red diamonds.
                    SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(9000127, new object[] {sceneContent.ReviveCost[1] }), (PopFrameMediator.ClickType clickType)=>{
						if(clickType == PopFrameMediator.ClickType.clickOk)
						{
							if(!SingletonObject<AvatarDataManager>.GetInst().CheckRedDiamond(-sceneContent.ReviveCost[1],this, true))
							{
								SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship = false;
								m_reviveTimer.Release();
								return;
							}

							if(SingletonObject<AvatarDataManager>.GetInst().AddRedDiamond(-sceneContent.ReviveCost[1], true))
							{
								Close();
								if(!SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
								{
									SingletonObject<BattleInfoMediator>.GetInst().Open();
								}

								Revive();
							}
						}
					},true);
				}
			}
		}
		else if(obj_adRelive.activeSelf)
		{
			int ret = SingletonObject<SDKManager>.GetInst().ShowReviveAd(()=>{
				Close();
				if(!SingletonObject<BattleInfoMediator>.GetInst().IsOpen)
				{
					SingletonObject<BattleInfoMediator>.GetInst().Open();
				}

				Revive();
			});
			// A return value of -1 from the ad call shows a failure tip, and no revive happens.
			if(ret == -1)
			{
				Common.ShowTip(9000085, Color.red);
			}
		}
	}

	private void Revive()
	{
		// The mercenary is summoned when absent and resurrected when dead. Revives under
		// trusteeship are counted.
		SingletonObject<Avatar>.GetInst().Resurrect(false);
		Mercenary mercenary = SingletonObject<BattleScene>.GetInst().GetMercenary();
		if(mercenary == null)
		{
			SingletonObject<Avatar>.GetInst().SummonMercenary();
		}
		else if(mercenary.IsDead())
		{
			mercenary.Resurrect(false);
		}
		if(SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship)
		{
			SingletonObject<MapTrusteeshipManager>.GetInst().ReviveNum++;
		}
	}

	private void OnClickRefight(CButton button)
	{
        // The scene key is read inside the callback, after the jump, and the same battle scene is
        // entered again. This also runs from Update with a null button.
        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Battle, () => {
			int battleSceneId = SingletonObject<BattleScene>.GetInst().SceneContent.Key;
            SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((uint)battleSceneId, true);
        }, true, "0");
	}
}
