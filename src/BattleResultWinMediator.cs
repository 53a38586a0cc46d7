/*
 * Shows the victory panel after a battle, grants that challenge's rewards, and lets the player
 * leave, replay, or go on to the next challenge. AddEvent must run before UpdatePanel because it
 * finds the labels, buttons, item grid and scroll view that every later method uses. UpdatePanel
 * branches on the battle type: it sets the tips text, chooses which buttons show, updates saved
 * progress, calls InitItem, and may start an automatic replay countdown that Update shows and acts
 * on. InitItem fills m_itemList and builds a small pool of item cards. ItemOnCenter then runs on
 * each scroll move and reuses those cards so a long reward list can scroll past them.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleResultWinMediator : BaseMediator
{
    /// <summary>
    /// Countdown length in seconds passed to m_continueTimer.SetTimer for the Protect and Forver
    /// auto-replay.
    /// </summary>
    private const int CONTINUE_TIME = 30;

    private GameObject m_winObj;
    private GameObject m_moveObj;

    private CLabel lab_tips;
    private CButton btn_exit;
    private CButton btn_refight;
    private CButton btn_next;
    /// <summary>
    /// Pooled item cards. Only as many exist as fit on screen plus two, and ItemOnCenter rebinds
    /// them to different entries of m_itemList while scrolling.
    /// </summary>
    private List<BattleResultComponent> mBattleResultComponent = new List<BattleResultComponent>();
    /// <summary>
    /// Every reward granted by the last InitItem call, in grant order. Cards index into this list
    /// by their horizontal slot.
    /// </summary>
    private List<ItemData> m_itemList = new List<ItemData>();
    private UInt32 particleID;
    private CUIEffectLoading effectLoad;
    private CDynamicComponent victoryitemgrid;
    private SettleScrollView mSettleScrollView;
    private UICenterOnChild mCenterScrollView;
    private UIPanel mVictoryUiPanel;
    private UITweenControl<TweenPosition> positionChildPanel;
    private UITweenControl<TweenScale> scaleChildPanel;
    private Transform tf;
    /// <summary>
    /// mMove, currentTf, lastTf and tf are scratch values for the per-card loop in ItemOnCenter.
    /// lastTf starts at MaxValue so the first card in that loop always counts as closer to centre.
    /// </summary>
    private float mMove;
    private float currentTf;
    private float lastTf = float.MaxValue;
    /// <summary>
    /// Set by OnPositionFinsih once the spread tween ends. ItemOnCenter adds it to a card's x
    /// before dividing by 175 to turn a position into an index in m_itemList.
    /// </summary>
    private Vector3 offsetInde;

    /// <summary>
    /// Drives the auto-replay. While it is started, Update rewrites the replay button text each
    /// frame, and when it expires Update calls OnClickRefight.
    /// </summary>
    private Timer m_continueTimer;

    public BattleResultWinMediator()
        : base("panel_ui_battleresult_win", new string[] { "component_battleresultitem" })
    {
        m_continueTimer = new Timer();
    }

    protected override void AddEvent()
    {
        base.AddEvent();

        // The "win/victory" child is the parent for the victory particle effect. The "win" child
        // is the object the entry tween slides in.
        m_winObj = panel.ElementObj.transform.Find("win/victory").gameObject;
        m_moveObj = panel.ElementObj.transform.Find("win").gameObject;

        lab_tips = panel.GetElementBase("(Label)tips", true) as CLabel;

        btn_exit = panel.GetElementBase("(Button)exit", true) as CButton;
        btn_exit.SetClickDelegate(OnClickExit);

        btn_refight = panel.GetElementBase("(Button)again", true) as CButton;
        btn_refight.SetClickDelegate(OnClickRefight);

        btn_next = panel.GetElementBase("(Button)next", true) as CButton;
        btn_next.SetClickDelegate(OnClickNext);

        victoryitemgrid = panel.GetElementBase("(DynamicComponent)victoryitemgrid", true) as CDynamicComponent;

        positionChildPanel = new UITweenControl<TweenPosition>();
        scaleChildPanel = new UITweenControl<TweenScale>();

        GameObject obj;

        // The SettleScrollView and the clipping UIPanel come from the same item grid object. Each
        // component is added at run time if the prefab lacks it.
        obj = panel.FindChild("win/gridparent/itemgrid");
        mSettleScrollView = obj.GetComponent<SettleScrollView>();
        if (null == mSettleScrollView)
        {
            mSettleScrollView = obj.AddComponent<SettleScrollView>();
        }

        mCenterScrollView = victoryitemgrid.ElementObj.GetComponent<UICenterOnChild>();
        if (mCenterScrollView == null)
        {
            mCenterScrollView = victoryitemgrid.ElementObj.AddComponent<UICenterOnChild>();
        }
        mVictoryUiPanel = obj.GetComponent<UIPanel>();
        // Every scroll move or spring adjustment now calls ItemOnCenter, which recycles cards and
        // sets their tilt and depth.
        mSettleScrollView.mMovePanelCallBack = ItemOnCenter;
    }

    protected override void ResetLabelLanguage()
    {
        base.ResetLabelLanguage();

        // The null checks let this run safely if it is called before AddEvent has found the
        // buttons.
        if (btn_exit != null)
        {
            btn_exit.Text = Common.GetText(2000036);
        }
        if (btn_next != null)
        {
            btn_next.Text = Common.GetText(2600013);
        }
    }

    protected override void UpdatePanel()
    {
        base.UpdatePanel();

        if (btn_refight != null)
        {
            btn_refight.Text = Common.GetText(2600006);
        }

        // Clears any cards left from a previous showing before the branch below may rebuild them
        // through InitItem.
        victoryitemgrid.ClearItem();

        //播放胜利光效
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.2f, (object[] args) =>
        {
            // Played 0.2 seconds after the panel updates. Later calls reuse the same loader, see
            // CreateParticle.
            CreateParticle(10001501, m_winObj);
        });

        eBattleType battleType = SingletonObject<BattleScene>.GetInst().BattleType;
        int challengeID = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;

        // The mission and achievement updates run for every battle type, including types that
        // match no branch below. Those types leave the tips and buttons unchanged.
        SingletonObject<MissionManager>.GetInst().UpdateMission(eMissionType.ClearMode, challengeID);

        #region 守护
        if (battleType == eBattleType.Protect)
        {
            ChallengeContent content = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeID);
            if (content != null)
            {
                string strDiff = string.Empty;
                // Mode 1, 2 and 3 each map to a difficulty text. Any other mode leaves strDiff
                // empty, so the brackets in the tips show nothing.
                if (content.Mode == 1)
                {
                    strDiff = Common.GetText(1800002);
                }
                else if (content.Mode == 2)
                {
                    strDiff = Common.GetText(1800003);
                }
                else if (content.Mode == 3)
                {
                    strDiff = Common.GetText(1800004);
                }
                lab_tips.Text = Common.GetTextS(2600007, "[22ff22] " + Common.GetText(content.Name) + " [-](" + strDiff + ")");
            }

            BattleData data = SingletonObject<AvatarDataManager>.GetInst().ForverData.GetBattleData(challengeID);
            // Rewards are granted only when the saved battle data has First equal to 1. Otherwise
            // the grid stays empty.
            if (data != null && data.First == 1)
            {
                InitItem();
            }

            btn_refight.SetActive(true);
            btn_next.SetActive(false);

            SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(challengeID);

            if (SingletonObject<CGameConfig>.GetInst().FailContinue)
            {
                //30秒倒计时，自动重新挑战
                m_continueTimer.SetTimer(CONTINUE_TIME);
            }
        }
        #endregion
        #region 试炼
        else if (battleType == eBattleType.Tower)
        {
            ChallengeContent content = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeID);
            if (content != null)
            {
                // The number shown is the position in the tower series. For example, challenge
                // 2005 shows 5.
                lab_tips.Text = Common.GetTextS(2600011, Common.GetText(content.Name), challengeID - 2001 + 1);
            }

            int floor = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor;
            // Unlocks the next floor only when this challenge is at or past the current floor and
            // a challenge for the following floor exists. For example, floor 3, challenge 2004,
            // and challenge 2005 defined raise TowerFloor to 4. Replaying a lower floor changes
            // nothing.
            if ((challengeID >= 2001 + floor)
                && (HolderManager.m_ChallengeHolder.GetStaticInfo(2001 + floor + 1) != null))
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerFloor = floor + 1;
            }
            btn_refight.SetActive(true);
            btn_next.SetActive(true);
            InitItem();

            // Each tower win uses up one attempt. OnClickRefight and OnClickNext offer to buy
            // another when the count reaches zero.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum--;

            SingletonObject<AvatarDataManager>.GetInst().ForverData.SetChallengeSuccess(challengeID);
        }
        #endregion
        #region 永恒之塔
        else if (battleType == eBattleType.Forver)
        {
            lab_tips.Text = string.Empty;
            btn_next.SetActive(false);
            btn_refight.SetActive(true);
            InitItem();

            // A Forver win resets ForverFloor to 0 and reports 1000 to the Forver achievement.
            SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverFloor = 0;

            //成就 永恒之塔
            SingletonObject<AchieveManager>.GetInst().UpdateAchieve(eAchieveType.Forver, 1000);

            if (SingletonObject<CGameConfig>.GetInst().FailContinue)
            {
                //30秒倒计时，自动重新挑战
                m_continueTimer.SetTimer(CONTINUE_TIME);
            }
        }
        #endregion
        #region 天命竞技场外的某些玩法
        else if (battleType == eBattleType.Destiny
            || battleType == eBattleType.PhypleMap
            || battleType == eBattleType.GodTomb
            || battleType == eBattleType.CityMaster)
        {
            lab_tips.Text = string.Empty;
            btn_next.SetActive(false);
            btn_refight.SetActive(false);
            InitItem();

            // These four types hide both replay and next. Only Destiny also raises
            // ForverDifficulty and shows its own tips text.
            if (battleType == eBattleType.Destiny)
            {
                SingletonObject<AvatarDataManager>.GetInst().ForverData.ForverDifficulty++;
                lab_tips.Text = Common.GetText(2600017);
            }

            SingletonObject<WeaponManager>.GetInst().CheckChallengeSuccess(challengeID);
        }
        else if (battleType == eBattleType.Challenge)
        {
            lab_tips.Text = string.Empty;
            btn_next.SetActive(false);
            InitItem();

            // While TanxianManager still reports the challenge as not done, the replay button
            // shows and a 3 second countdown replays on its own. Once it reports success, replay
            // is hidden.
            if (!SingletonObject<TanxianManager>.GetInst().ChallengeSuccess())
            {
                btn_refight.SetActive(true);
                //3秒倒计时，自动重新挑战
                m_continueTimer.SetTimer(3);
            }
            else
            {
                btn_refight.SetActive(false);
            }
            SingletonObject<WeaponManager>.GetInst().CheckChallengeSuccess(challengeID);
        }
        #endregion

        //成就 始于终焉
        SingletonObject<AchieveManager>.GetInst().UpdateAchieve(eAchieveType.ClearMode, challengeID);

        //界面从Y轴1050平移到原点
        positionChildPanel.Begin(m_moveObj, new Vector3(0, 1050, 0), new Vector3(0, 0, 0), 0.5f, 0f,
        AnimationCurveTool.CurveBaseType.AddCurve, UITweener.Method.EaseInOut, UITweener.Style.Once);

        //开始的定时器
        SingletonObject<UnityCallBackManager>.GetInst().AddCallBack( 3, (object[] args)=>
        {
            // Three seconds after the panel appears, the panel closes if auto-play is on and
            // ContinueTrusteeship returns 0.
            if (SingletonObject<MapTrusteeshipManager>.GetInst().IsTrusteeship && SingletonObject<MapTrusteeshipManager>.GetInst().ContinueTrusteeship() == 0)
            {
                Close(null);
            }    
        }); 
    }

    public override void Update()
    {
        base.Update();

        if (m_continueTimer != null
            && m_continueTimer.IsStart())
        {
            //刷新倒计时显示
            if (btn_refight != null)
            {
                // Shows the whole seconds left, truncated, after the replay text. For example,
                // 12.7 seconds left shows 12.
                btn_refight.Text = Common.GetText(2600006) + "[ffaa00]" + (int)m_continueTimer.GetLeftTime() + "[-]";
            }

            if (m_continueTimer.IsExpired())
            {
                //触发挑战
                OnClickRefight(null);
            }
        }
    }

    protected override void Release()
    {
        base.Release();

        // Releases the countdown along with the panel so it stops driving Update.
        m_continueTimer.Release();
    }

    private void CreateParticle(UInt32 id, GameObject parent)
    {
        // The id is stored first, so an id of 0 is stored and nothing is loaded.
        particleID = id;
        if (particleID == 0)
        {
            return;
        }
        if (effectLoad == null)
        {
            effectLoad = new CUIEffectLoading(particleID, parent, SetParticleRenderQueue, null);
            effectLoad.LoadUIEffect(null);
        }
        else
        {
            // After the first call, the effect loads again only when the loader is in neither the
            // NotLoad nor the LoadComplete stage. A finished effect is not loaded twice.
            if (effectLoad.EffectStage == CUIEffectLoading.EffectType.NotLoad ||
                effectLoad.EffectStage == CUIEffectLoading.EffectType.LoadComplete)
            {
                return;
            }
            effectLoad.LoadUIEffect(null);
        }
    }

    private void SetParticleRenderQueue(params object[] args)
    {
        if (null != effectLoad.EffectObj)
        {
            UIEffectRendererQueueManage[] list = effectLoad.EffectObj.GetComponentsInChildren<UIEffectRendererQueueManage>();
            for (int i = 0, count = list.Length; i < count; i++)
            {
                // Raises every render queue in the effect by 10000 so the particles draw above the
                // panel's widgets.
                list[i].RendererQueue += 10000;
            }
        }
    }

    void OnClickExit(CButton button)
    {
        // The battle scene is released before the jump to the home state.
        SingletonObject<BattleScene>.GetInst().Release();

        SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Home, () =>
        {
            SingletonObject<CHomeLoading>.GetInst().EnterScene(1000, true);
        }, true, "0");
    }

    void OnClickRefight(CButton button)
    {
        eBattleType battleType = SingletonObject<BattleScene>.GetInst().BattleType;
        int towerNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum;
        // With no tower attempts left, replay offers to buy one instead of restarting. On OK, and
        // only if CheckDiamond passes, the attempt count and buy count go up and the price is
        // taken. The player must then press replay again.
        if (battleType == eBattleType.Tower && towerNum <= 0)
        {
            int price = SingletonObject<AvatarDataManager>.GetInst().GetTowerBuyPrice();
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810008, price), delegate(PopFrameMediator.ClickType mClickType)
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk
                    && SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-price, this))
                {
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum++;
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum++;
                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810010), Color.green);
                }
            });
        }
        else
        {
            // Reloads the same map by restarting the battle state with the current scene's key.
            SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.Battle, eGameState.Battle, () =>
            {
                int mapID = SingletonObject<BattleScene>.GetInst().SceneContent.Key;
                SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((UInt32)mapID, true);
            }, true, "0");
        }
    }

    void OnClickNext(CButton button)
    {
        int challengeId = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
        // Next only works if a challenge with the following id exists. Otherwise it shows a red
        // tip and stays on this panel.
        ChallengeContent challenge = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeId + 1);
        if (challenge == null)
        {
            SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(2600014), Color.red);
            return;
        }

        int towerNum = SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum;
        if (towerNum <= 0)
        {
            int price = SingletonObject<AvatarDataManager>.GetInst().GetTowerBuyPrice();
            SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.okCancelButton, Common.GetTextS(1810008, price), delegate(PopFrameMediator.ClickType mClickType)
            {
                if (mClickType == PopFrameMediator.ClickType.clickOk
                    && SingletonObject<AvatarDataManager>.GetInst().CheckDiamond(-price, this))
                {
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerNum++;
                    SingletonObject<AvatarDataManager>.GetInst().ForverData.TowerBuyNum++;
                    SingletonObject<AvatarDataManager>.GetInst().AddDiamond(-price);
                    SingletonObject<HUDTextMediator>.GetInst().ShowTextTip(Common.GetText(1810010), Color.green);
                }
            });
        }
        else
        {
            SingletonObject<CLoadingManager>.GetInst().JumpTo(eGameState.ChooseRole, eGameState.Battle, () =>
            {
                SingletonObject<CBattleSceneLoading>.GetInst().EnterScene((UInt32)challenge.MapID, true);
            }, true, "0");
            // CurrChallengeID moves forward here, after JumpTo is called with the next challenge's
            // map.
            SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID = challengeId + 1;
        }
    }

    /// <summary>
    /// Grants the rewards and shows them. Each call credits the player again, so it must run only
    /// once per victory.
    /// </summary>
    void InitItem()
    {
        mBattleResultComponent.Clear();
        victoryitemgrid.ClearItem();

        // Cards are 175 wide, so this counts how many fit across the screen plus one extra on each
        // side. For example, a width of 1280 gives 1280/175 = 7, so 9 cards.
        int mVisibleShowNum = Screen.width / 175 + 2;
        int challengeId = SingletonObject<AvatarDataManager>.GetInst().CurrChallengeID;
        ChallengeContent challengeInfo = HolderManager.m_ChallengeHolder.GetStaticInfo(challengeId);
        if (challengeInfo != null)
        {
            m_itemList.Clear();

            //符文（试练与历劫的双倍奖励符文）
            int eff = 0;
            // Only BattleType 2 reads a bonus in ten-thousandths, which scales each reward count
            // below. Every other type keeps eff at 0.
            if (challengeInfo.BattleType == 2)
            {
                eff = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.TowerItemNum);
            }
            if (challengeInfo.BattleType == 5)
            {
                // BattleType 5 grants one entry chosen at random from FirstAward. The entry's
                // first value is the equipment id and its second is the quality. It is made 1 +
                // fuwen times at level 1000, and each copy is added to the bag and announced.
                int i = UnityEngine.Random.Range(0, challengeInfo.FirstAward.Count);
                int id = (int)challengeInfo.FirstAward[i].list[0];
                int quality = (int)challengeInfo.FirstAward[i].list[1];

                int fuwen = SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.ExtraDenstyEquip);
                for (int j = 0; j < 1 + fuwen; j++)
                {
                    ItemData data = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)quality, id, 1000);
                    m_itemList.Add(data);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(id, data.Quality, 1);
                    SingletonObject<ItemManager>.GetInst().AddEquip(data);
                }
            }
            else
            {
                for (int i = 0, icount = challengeInfo.FirstAward.Count; i < icount; i++)
                {
                    List<int> list = challengeInfo.FirstAward[i].list;
                    // Entries with fewer than two values (id and amount) are skipped.
                    if (list.Count < 2)
                    {
                        continue;
                    }
                    int itemId = (int)list[0];
                    int count = (int)list[1];
                    // Rounds up after the bonus. For example, count 3 with eff 5000 gives ceil(3 ×
                    // 1.5) = 5.
                    count = Mathf.CeilToInt(count * (1 + eff / 10000f));

                    // Three specific ids go to AddGold, AddDiamond and AddExp. Other ids are
                    // grouped by their leading digits: 3 is equipment and 4 is a stackable item.
                    // Ids that match no branch are not granted or shown.
                    if (itemId == 41900101)
                    {
                        m_itemList.Add(new ItemData(string.Empty) { ItemID = itemId, Num = count });
                        SingletonObject<AvatarDataManager>.GetInst().AddGold(count, true, false);
                    }
                    else if (itemId == 41900102)
                    {
                        m_itemList.Add(new ItemData(string.Empty) { ItemID = itemId, Num = count });
                        SingletonObject<AvatarDataManager>.GetInst().AddDiamond(count);
                    }
                    else if (itemId == 41900104)
                    {
                        m_itemList.Add(new ItemData(string.Empty) { ItemID = itemId, Num = count });
                        SingletonObject<AvatarDataManager>.GetInst().AddExp(count);
                    }
                    else if (itemId / 10000000 == 3)
                    {

                        // For equipment, list[1] is used unscaled as the quality byte, and the
                        // equipment is made at the player's current level.
                        ItemData data = SingletonObject<ItemManager>.GetInst().CreateEquip((byte)list[1], itemId, SingletonObject<AvatarDataManager>.GetInst().MyAvatarData.Level);
                        m_itemList.Add(data);
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(data.ItemID, data.Quality, 1);
                        SingletonObject<ItemManager>.GetInst().AddEquip(data);
                    }
                    else if (itemId / 10000000 == 4)
                    {
                        m_itemList.Add(new ItemData(string.Empty) { ItemID = itemId, Num = count });
                        //显示飘字提示
                        SingletonObject<HUDAwardMediator>.GetInst().ShowAward(itemId, 0, count);
                        SingletonObject<ItemManager>.GetInst().AddItem(itemId, count);
                    }
                }
            }
            // Only the first IcountInde rewards get a card now. Scrolling later rebinds these
            // cards to the rest.
            int IcountInde = m_itemList.Count > mVisibleShowNum ? mVisibleShowNum : m_itemList.Count;

            mSettleScrollView.DisableSpring();
            // Scrolling and centring stay off while the cards spread out. OnPositionFinsih turns
            // them back on when the tween ends.
            mSettleScrollView.enabled = false;
            mCenterScrollView.enabled = false;
            Common.SetPanelClip(mVictoryUiPanel, new Vector3(0, 0, 0));

            // Passed to SpreadOut as the depth base, one above the panel for each card.
            int depthCount = panel.Depth + IcountInde;
            for (int i = 0, icount = IcountInde; i < icount; i++)
            {
                BattleResultComponent component = new BattleResultComponent(victoryitemgrid);
                component.InitBattleResult(m_itemList[i], OnItemfloorClick);
                mBattleResultComponent.Add(component);
            }

            BattleResultComponent.SpreadOut(mBattleResultComponent, positionChildPanel, OnPositionFinsih, depthCount);
        }
    }

    void OnItemfloorClick(CButton source)
    {
        if (source != null)
        {
            // Clicking a card makes the centring component scroll that card to the middle.
            mCenterScrollView.CenterOn(source.ParentPanel.ElementObj.transform);
        }
    }

    void ItemOnCenter()
    {
        // Called on every scroll move, so it must cope with an empty pool, for example when
        // InitItem found no challenge data.
        if (null == mBattleResultComponent || mBattleResultComponent.Count == 0)
        {
            MyLog.LogError("Error : the mBattleResultComponent is null");
            return;
        }
        // Sorting by x makes index 0 the leftmost card and the last index the rightmost.
        mBattleResultComponent.Sort((BattleResultComponent a, BattleResultComponent b) => { return a.LocalPosition.x.CompareTo(b.LocalPosition.x); });

        // Half the screen plus half a card width (87.5 = 175 / 2). A card whose centre is farther
        // than this from the scroll origin is off screen. For example, width 1280 gives 727.5.
        float distanceForRepordViterbe = (Screen.width / 2f) + 87.5f;
        BattleResultComponent CExactlyDel = null;
        Vector3 OriginatingPosision;
        // If the leftmost card is off screen, it moves 175 past the rightmost card and is rebound
        // to the reward at that slot. This happens only while that slot is inside m_itemList, so
        // at the end of the list the card stays where it is.
        if (Mathf.Abs(mBattleResultComponent[0].LocalPosition.x + mSettleScrollView.transform.localPosition.x) > distanceForRepordViterbe)
        {
            tf = mBattleResultComponent[0].GetTransform();
            if (tf == null)
            {
                return;
            }
            OriginatingPosision = mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition;
            //(1)obviate The Bug of Don't Init the the BattleResultComponent may present the "IndexOutOfRangeException"
            int num = (int)Mathf.RoundToInt((OriginatingPosision.x + 175f + offsetInde.x) / 175f);
            if (num < m_itemList.Count)
            {
                tf.localPosition = new Vector3(OriginatingPosision.x + 175f, OriginatingPosision.y, OriginatingPosision.z + 200f);
                mBattleResultComponent[0].InitBattleResult(m_itemList[num], OnItemfloorClick);
                CExactlyDel = mBattleResultComponent[0];
            }
        }
        else if (Mathf.Abs(mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition.x + mSettleScrollView.transform.localPosition.x) > distanceForRepordViterbe)
        {
            tf = mBattleResultComponent[mBattleResultComponent.Count - 1].GetTransform();
            OriginatingPosision = mBattleResultComponent[0].LocalPosition;
            //(1)obviate The Bug of Don't Init the the BattleResultComponent may present the "IndexOutOfRangeException"
            int num = (int)Mathf.RoundToInt((OriginatingPosision.x - 175f + offsetInde.x) / 175f);
            if (num > 0)
            {
                tf.localPosition = new Vector3(OriginatingPosision.x - 175f, OriginatingPosision.y, OriginatingPosision.z + 200f);
                mBattleResultComponent[mBattleResultComponent.Count - 1].InitBattleResult(m_itemList[num], OnItemfloorClick);
                CExactlyDel = mBattleResultComponent[mBattleResultComponent.Count - 1];
            }
        }
        lastTf = float.MaxValue;
        currentTf = 0f;
        int maxCount = mBattleResultComponent.Count;
        // Depth starts above the panel plus the card count. It rises while cards get closer to
        // centre and falls after centre is passed, so the card nearest the middle is drawn on top.
        int deepIndex = panel.Depth + 1 + maxCount;
        for (int i = 0; i < maxCount; i++)
        {
            tf = mBattleResultComponent[i].GetTransform();

            // Distance from centre in card widths. A card 87.5 away gives 0.5, so it is pushed
            // back 100 in z and turned 22.5 degrees. The tilt stops growing at 45 degrees from one
            // card width out.
            mMove = Mathf.Abs(mSettleScrollView.transform.localPosition.x + tf.localPosition.x) / 175f;
            tf.localPosition = new Vector3(tf.localPosition.x, tf.localPosition.y, mMove * 200f);
            if ((mSettleScrollView.transform.localPosition.x + tf.localPosition.x) < 0)
            {
                tf.localRotation = Quaternion.Euler(new Vector3(0f, -45f * Mathf.Clamp(mMove, 0f, 1f), 0f));
            }
            else
            {
                tf.localRotation = Quaternion.Euler(new Vector3(0f, 45f * Mathf.Clamp(mMove, 0f, 1f), 0f));
            }
            currentTf = Mathf.Abs(mSettleScrollView.transform.localPosition.x + tf.localPosition.x);
            if (lastTf > currentTf)
            {
                mBattleResultComponent[i].Depth = ++deepIndex;
                lastTf = currentTf;
            }
            else
            {
                mBattleResultComponent[i].Depth = --deepIndex;
                lastTf = currentTf;
            }
        }
    }

    void OnPositionFinsih()
    {
        if (null != mBattleResultComponent && mBattleResultComponent.Count > 0)
        {

            mBattleResultComponent.Sort((BattleResultComponent a, BattleResultComponent b) => { return a.LocalPosition.x.CompareTo(b.LocalPosition.x); });
            // Stores how far the spread layout is from slots at multiples of 175. For example, 5
            // cards with the rightmost at x 700 give an offset of 875 − 700 = 175.
            offsetInde = new Vector3(175f, 0, 0) * mBattleResultComponent.Count - mBattleResultComponent[mBattleResultComponent.Count - 1].LocalPosition;
            mSettleScrollView.enabled = true;
            mCenterScrollView.enabled = true;
        }
    }

    public override void Close(CButton source = null)
    {
        base.Close(source);
        if (null != mSettleScrollView)
        {
            // Clearing the leftover momentum keeps the scroll view from drifting, and so from
            // calling ItemOnCenter, after the panel closes.
            mSettleScrollView.currentMomentum = Vector3.zero;
        }
    }
}
