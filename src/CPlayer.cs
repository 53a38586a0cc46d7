/*
 * Drives the player's avatar in the home town. A mouse release raycasts for a townsperson, and
 * ClickNpc walks the avatar there over the nav mesh. Update then checks the horizontal distance
 * each frame until it falls within the NPC's reach, and at that point CheckIsNpc runs the story,
 * UI or reward. mAgentObj, isClickNpc and the ground marker are the shared state of one such walk,
 * and clearing mAgentObj ends it. The hired companion is built by a chain of asynchronous loads
 * (model, then animator controller, then speed), and MercenaryUpdate only starts moving it once
 * that chain has finished.
 */
using System;
using System.Collections.Generic;
using EasyTouch = HedgehogTeam.EasyTouch.EasyTouch;
using Gesture = HedgehogTeam.EasyTouch.Gesture;
using UnityEngine;

public class CPlayer : CBaseHomeAvatar
{
    #region Paiwan

    /// <summary>
    /// Handle of the ground marker under the selected NPC, as returned by CParticleManager; 0 means
    /// no marker exists.
    /// </summary>
    private uint m_npcSelectParticle = 0;
    /// <summary>
    /// Set once a marker has been requested for the current target. CheckIsSelectNpc runs every
    /// frame during a walk, and this flag keeps it from creating a new marker each frame.
    /// </summary>
    private bool m_bIsLoadParticle = false;

    /// <summary>
    /// True while the avatar walks toward a clicked NPC; Update checks for arrival only while it is
    /// set.
    /// </summary>
    public bool isClickNpc = false;

    public CPlayer()
        : base()
    {

    }

    protected override void LoadAvatarCompleted(GameObject o, params System.Object[] args)
	{
		// The base call runs first so that the avatar object and m_myTrans exist before the
		// camera, weather and companion use them.
		base.LoadAvatarCompleted(o, args);

        InitFollowCamera(eCAMERAFOLLOW.DIRECT, true);

        SingletonBehaviour<ClientMain>.GetInst().SetGameState(eGameState.Home);

	    SingletonObject<CMusicManager>.GetInst().FollowObj = o;

        // The weather effect is given both the avatar's transform and the camera's transform.
        SingletonObject<RainOrSnow>.GetInst().StartRain(m_myTrans, SingletonObject<CCamera>.GetInst().GetCameraObj().transform);
        
        // A companion appears only when the manager reports a current fight mercenary;
        // ReloadMercenary then loads it asynchronously.
        MercenaryData data0 = SingletonObject<MercenaryManager>.GetInst().GetCurrFightMercenary();
        if( null != data0 )
        {
            ReloadMercenary(data0);
        }

        SingletonObject<TitleNameMediator>.GetInst().SetName(o);
	}

	/// <summary>
	/// Points the follow camera at the loaded avatar, using the camera id of the current scene. It
	/// does nothing while the scene info or the loaded object is missing.
	/// </summary>
	public void InitFollowCamera(eCAMERAFOLLOW type, bool resetFOV)
	{
		SceneInfoContent sceneInfo = SingletonObject<HomeScene>.GetInst().SceneLoaderInfo;
		if( sceneInfo != null && m_pObject != null && m_pObject.gameCObject != null )
		{
			SingletonObject<CCamera>.GetInst().SetCameraEffect((uint)(sceneInfo.CameraID), null, null, new System.Object[]{m_pObject.gameCObject, type, true, resetFOV});
		}
	}

    public override void Update()
    {
        base.Update();

        // Arrival check for a click walk. Once the horizontal distance drops to
        // m_selectNpcDistance (for example 3.5 against an EventDistance of 4), the avatar idles
        // and the NPC event fires. It fires only once, because mAgentObj is cleared right after.
        if (isClickNpc)
        {
            if (mAgentObj != null)
            {
                // Keeps the ground marker on the current target while walking.
                CheckIsSelectNpc();

                if (Common.GetHorizontalDis(mAgentObj.transform.position, m_myTrans.position) <= m_selectNpcDistance)
                {
                    EnterState(eActionState.Idle);
                    isClickNpc = false;

                    CheckIsNpc(mAgentObj);

                    mAgentObj = null;
                }
            }
        }

        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            OnMouseUp();
        }

        // Runs every frame, but returns at once until the companion's animator has loaded.
        MercenaryUpdate();

        // Releasing any movement key ends keyboard running. If a click walk is pending, mouse-up
        // handling runs again: it raycasts from the current mouse position and either retargets
        // the walk or cancels it.
        if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.S) ||
            Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) ||
            Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
        {
            if (isClickNpc)
            {
                OnMouseUp();
            }

            if (m_stateMgr.GetActionState() == eActionState.RunInHome)
            {
                EnterState(eActionState.IdelInHome);
            }
        }
    }

    /// <summary>
    /// Mouse releases are ignored while the guide runs. A release over NGUI stops the walk, but
    /// only in the Home state. Otherwise a click counts only while the home main UI is open.
    /// </summary>
    private void OnMouseUp()
    {
        if(SingletonObject<GuideManager>.GetInst().IsGuide)
        {
            return;
        }

        if (SingletonObject<UIManager>.GetInst().MouseInNGUI())
        {
            if (SingletonBehaviour<ClientMain>.GetInst().GetCurrentState() == eGameState.Home)
            {
                StopStep();
            }

            return;
        }

        if (!SingletonObject<HomeMainMediator>.GetInst().IsOpen)
            return;

        Camera c = SingletonObject<CCamera>.GetInst().GetCamera();
        Ray r = c.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        RaycastHit hit;
        // Only colliders on layer 14 within 1000 units count as clicks. A miss cancels the pending
        // walk and removes the marker.
        if (Physics.Raycast(r, out hit, 1000, 1 << 14))
        {
            ClickNpc(hit.transform.gameObject, null);
        }
        else
        {
            isClickNpc = false;
            mAgentObj = null;

            ReleaseSelectNpcParticle();
        }
    }

    /// <summary>
    /// Starts the interaction with a clicked object. The callback is stored and later invoked only
    /// if the NPC opens its UI.
    /// </summary>
    public void ClickNpc(GameObject o,System.Action callback)
    {
        m_clickNpcCallback = callback;

        // The click point is snapped onto the nav mesh so that both the path and the destination
        // are reachable positions.
        Vector3 dest = Common.NavSamplePosition(o.transform.position);

        // The root object is used because its name is the NPC id that the tables are keyed by.
        mAgentObj = o.transform.root.gameObject;

        NavMeshPath path = new NavMeshPath();
        m_nma.enabled = true;
        m_nma.CalculatePath(dest, path);

        Vector3 target = mAgentObj.transform.position;

        CheckIsSelectNpc();

        // Reach defaults to 4 units and is replaced by the row's EventDistance when the NPC has a
        // table row.
        m_selectNpcDistance = 4;

        int npcID = MyConvert_Convert.ToInt32(mAgentObj.name);
        HomeNPCContent npcInfo = HolderManager.m_HomeNPCHolder.GetStaticInfo(npcID);
        if( npcInfo != null )
        {
            m_selectNpcDistance = npcInfo.EventDistance;
        }

        // If the avatar is already within reach, the event fires at once and no walk starts.
        if (Common.GetHorizontalDis(target, m_myTrans.position) <= m_selectNpcDistance)
        {
            EnterState(eActionState.Idle);
            isClickNpc = false;
            CheckIsNpc(mAgentObj);
        }
        else
        {
            isClickNpc = true;
            // A destination is set only when the path is not partial; isClickNpc stays set in
            // either case.
            if( path.status != NavMeshPathStatus.PathPartial )
            {
                uint Id = 0;
                uint.TryParse( mAgentObj.name, out Id );
        
				m_selectNpcPosition = dest;
				SetDestPosition( dest );
			}
		}
    }

    /// <summary>
    /// Cancels any click walk: it clears the target, halts the agent, removes the marker and
    /// returns the avatar to idle.
    /// </summary>
    public void StopStep()
    {
        mAgentObj = null;
        StopNavMeshAgent();

        ReleaseSelectNpcParticle();
        EnterState(eActionState.Idle);
    }

	/// <summary>
	/// Keeps a single marker tied to tempNpcIdStr. If the target's name still matches, nothing
	/// changes. Otherwise the old particle is removed and a new one is created at the current
	/// target. With no target, the flag is set but no marker is made.
	/// </summary>
	private void CheckIsSelectNpc()
	{
		if (m_npcSelectParticle != 0) 
		{
			if (mAgentObj != null && mAgentObj.name == tempNpcIdStr)
			{
				return;
			}
			else
			{
				CParticle particle = SingletonObject<CParticleManager>.GetInst().GetParticle(m_npcSelectParticle);
				if (particle != null) 
				{
					particle.Remove (null);
				}
				m_npcSelectParticle = 0;
				m_bIsLoadParticle = false;
			}
		}

		if (m_bIsLoadParticle == false)
		{
			m_bIsLoadParticle = true;

			if (mAgentObj != null)
			{
				tempNpcIdStr = mAgentObj.name;
				LoadSelectNpcEffect(mAgentObj.transform.position);
			}
		}
	}

    /// <summary>
    /// Removes the marker if one exists and resets both fields so that the next target gets a fresh
    /// marker.
    /// </summary>
    public void ReleaseSelectNpcParticle()
    {
        if (m_npcSelectParticle != 0)
        {
            CParticle particle = SingletonObject<CParticleManager>.GetInst().GetParticle(m_npcSelectParticle);
            if (particle != null)
            {
                particle.Remove(null);
            }
            m_npcSelectParticle = 0;
            m_bIsLoadParticle = false;
        }
    }

    private void LoadSelectNpcEffect(Vector3 npcpos)
    {
       m_npcSelectParticle = SingletonObject<CParticleManager>.GetInst().CreateGroundEffect(70000102, npcpos, Vector3.zero, false);
    }

    /// <summary>
    /// Finds the table row whose key, as text, equals obj.name and runs that row's event. A locked
    /// UI blocks everything. Meeting key 0, or a null obj, ends the whole check.
    /// </summary>
    private void CheckIsNpc(GameObject obj)
    {
        if(SingletonObject<UIManager>.GetInst().IsLocked)
        {
            return;
        }

        CHomeNpc NpcMgr = SingletonObject<CHomeNpc>.GetInst();
        foreach(KeyValuePair<int,HomeNPCContent> kvp in NpcMgr.NpcLoaderDic)
        {
            if(kvp.Key == 0 || obj == null)
                return;

            if(kvp.Key.ToString() != obj.name)
            {
                continue;
            }

            //检查剧情开放时间
            if (SingletonObject<MainStoryManager>.GetInst().CheckMainStory(kvp.Key, this.StoryOver))
            {
                // When a main story applies to this NPC, its own event and reward are skipped.
                // StoryOver is handed to that check as its callback.
                continue;
            }
            //如果某个NPC有剧情
            if (kvp.Value.StroyIDs.Count > 1)
            {
                //限时活动
                if (kvp.Value.SnowJoke == 1)
                {
                    // With the snow effect at 1, a joke is picked uniformly from the inclusive
                    // range Jokes[0]..Jokes[1]. For 3 and 5 the list is 3,4,5, and
                    // Random.Range(0,3) picks index 0 to 2. Otherwise the UI opens with 0.
                    if (SingletonObject<FuwenManager>.GetInst().CheckFuwenEffect(eFuwenType.SnowJoke) == 1)
                    {
                        List<int> idList = new List<int>();
                        for (int i = kvp.Value.Jokes[0]; i < kvp.Value.Jokes[1] + 1; i++)
                        {
                            idList.Add(i);
                        }

                        int rand = UnityEngine.Random.Range(0, idList.Count);

                        SingletonObject<SnowMainMediator>.GetInst().OpenUI(idList[rand]);
                    }
                    else
                    {
                        SingletonObject<SnowMainMediator>.GetInst().OpenUI(0);
                    }
                }
                else
                {
                    //播放初始剧情
                    List<int> StoryIdList = new List<int>();
                    // Same inclusive range pick over StroyIDs[0]..StroyIDs[1]; for example, 10 and
                    // 11 give two candidate stories.
                    for (int i = kvp.Value.StroyIDs[0]; i < kvp.Value.StroyIDs[1] + 1; i++)
                    {
                        StoryIdList.Add(i);
                    }

                    int typerand = UnityEngine.Random.Range(0, StoryIdList.Count);
                    // Copied into a local so that the lambda, which runs when the story ends, uses
                    // this NPC's value.
                    int StroyEvent = kvp.Value.StroyEvent;
                    Action<object[]> endAct = (object[] args)=>
                    {
                        // A nonzero StroyEvent chains into a script request and resets
                        // IsExistCityMaster. A zero value restores the home UI through StoryOver.
                        if (StroyEvent != 0)
                        {
                            //开始剧本
                            ScriptManager.RequestScript((uint)StroyEvent);
                            SingletonObject<AvatarDataManager>.GetInst().ForverData.IsExistCityMaster = 0;
                        }
                        else
                        {
                            StoryOver();
                        }
                    };
                    SingletonObject<CStoryManage>.GetInst().SetInitStoryEffect((uint)StoryIdList[typerand], new RegisterEvent(endAct), null);
                }
            }
            else
            {
                // Without a story, a row either shows the external overlay or, when UiName is not
                // "0", runs the click callback and opens the NPC's UI. "0" means the NPC has no
                // UI.
                if (kvp.Value.ShowKTPlay == 1)
                {
                    KTPlay.Show();
                }
                else if (!kvp.Value.UiName.Equals("0"))
                {
                    if (m_clickNpcCallback != null)
                        m_clickNpcCallback();

                    SingletonObject<NpcUIManager>.GetInst().OpenNpcUI((uint)kvp.Key);
                }
            }

            // Runs only while HasGetEgg reports no egg for this NPC. Any item reward and NPC
            // action happen here, before the egg is recorded.
            if (!SingletonObject<AvatarDataManager>.GetInst().ForverData.HasGetEgg(kvp.Key))
            {
                if (kvp.Value.ClickEvent == 1)
                {
                    // EventArg[0] is the item id and EventArg[1] the count. Both feed the
                    // inventory, the award display and the popup text.
                    ItemData Data = SingletonObject<ItemManager>.GetInst().AddItem(kvp.Value.EventArg[0], kvp.Value.EventArg[1], string.Empty, false);
                    SingletonObject<HUDAwardMediator>.GetInst().ShowAward(Data.ItemID, Data.Quality, kvp.Value.EventArg[1]);

                    ItemContent itemCon = HolderManager.m_ItemHolder.GetStaticInfo(kvp.Value.EventArg[0]);
                    if (itemCon != null)
                    {
                        SingletonObject<PopFrameMediator>.GetInst().SetPopFrameText(PopFrameType.singleOkButton, Common.GetTextS(4600017, kvp.Value.EventArg[1], Common.GetText(itemCon.Name)), null, true);
                    }
                }

                // The new egg is built from the egg section of the saved game data string and
                // tagged with this NPC's id before AddEgg stores it.
                EggData data = new EggData(AvatarDataManager.GetGameDataString(SingletonObject<AvatarDataManager>.GetInst().ForverData.gameDataStr, eGameDataType.Egg));
                data.HomeNpcID = kvp.Key;
                SingletonObject<AvatarDataManager>.GetInst().ForverData.AddEgg(data, true);//检查彩蛋开放

                if (!kvp.Value.EventAction.Equals("0"))//NPC播放动作
                {
                    NpcMgr.PlayAction(kvp.Key, kvp.Value.EventAction);
                }
            }
        }
    }

    /// <summary>
    /// Reopens the home main UI, the title name, the NPC names and the companion name.
    /// </summary>
    private void StoryOver(params System.Object[] args)
    {
        SingletonObject<HomeMainMediator>.GetInst().Open(null);
        SingletonObject<TitleNameMediator>.GetInst().Open(null);
        SingletonObject<CHomeNpc>.GetInst().InitNpcName();
		SingletonObject<MercenaryNameMediator>.GetInst().Open(null);
    }

    /// <summary>
    /// Same reach test as in Update, but measured against the stored destination
    /// m_selectNpcPosition; the avatar idles on arrival.
    /// </summary>
    private bool CheckAbsDistance()
    {
        if (Common.GetHorizontalDis(m_selectNpcPosition, m_myTrans.position) <= m_selectNpcDistance)
        {
            EnterState(eActionState.Idle);
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Root object of the clicked NPC while a walk or marker is pending; null when there is no
    /// target.
    /// </summary>
    private GameObject mAgentObj = null;

    private CObject         m_mercenaryObj;
    private CObject         m_pMercenaryLeftWeaponObject;
    private CObject         m_pMercenaryRightWeaponObject;

    private NavMeshAgent    m_pMercenaryNma;
    private CAnimator       m_pMercenaryAnimator;

    private MercenaryData   m_mercenaryData;

    /// <summary>
    /// Set on each click by ClickNpc and invoked only when the NPC opens its UI.
    /// </summary>
    private System.Action   m_clickNpcCallback;
    public Vector3 m_selectNpcPosition;
    /// <summary>
    /// Reach radius for the current target: 4 unless the NPC's row sets EventDistance.
    /// </summary>
    private float m_selectNpcDistance;

    /// <summary>
    /// The data is stored before teardown so that the load callback can read it. Null data only
    /// removes the current companion. A missing table row stops the method quietly after teardown.
    /// </summary>
    public void ReloadMercenary(MercenaryData data)
    {
        m_mercenaryData = data;

        DestroyMercenary();

        if( null == data )
        {
            return;
        }

        MercenaryContent mcontent = HolderManager.m_MercenaryHolder.GetStaticInfo(data.MercenaryID);
        if (null == mcontent)
        {
            return;
        }

        // load monster model
        MonsterModelContent mmcontent = HolderManager.m_MonsterModelHolder.GetStaticInfo(mcontent.ModelID);
        if (null == mmcontent)
        {
            return;
        }

        m_mercenaryObj = new CObject( mmcontent.Path );
        m_mercenaryObj.Name = mmcontent.Path;
        m_mercenaryObj.CallBack = LoadMercenaryCompleted;
        m_mercenaryObj.IsMemoryFactory = true;
        m_mercenaryObj.ObjectType = eObjectType.Monster;
        // The companion spawns 4 units behind the avatar, facing the same way.
        m_mercenaryObj.BornPosition = transform.position - transform.forward * 4.0f;
        m_mercenaryObj.BornRotation = transform.rotation;
        m_mercenaryObj.Layer = 0;
        m_mercenaryObj.LoadObject();
    }

    private string  tempNpcIdStr = string.Empty;

    /// <summary>
    /// Runs when the model has loaded. It looks the table rows up again from m_mercenaryData and
    /// stops if any of them is gone.
    /// </summary>
    private void LoadMercenaryCompleted(GameObject o, params System.Object[] args)
    {
        if( null == m_mercenaryData )
        {
            return;
        }

        MercenaryContent mcontent = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
        if (null == mcontent)
        {
            return;
        }

        // load monster model
        MonsterModelContent mmcontent = HolderManager.m_MonsterModelHolder.GetStaticInfo(mcontent.ModelID);
        if (null == mmcontent)
        {
            return;
        }

        // An agent added here gets zero radius and height and fast acceleration and turning; an
        // agent already on the model keeps its settings. The model is then snapped onto the nav
        // mesh.
        m_pMercenaryNma = o.GetComponent<NavMeshAgent>();
        if (null == m_pMercenaryNma)
        {
            m_pMercenaryNma = o.AddComponent<NavMeshAgent>();
            m_pMercenaryNma.radius = 0.0f;
            m_pMercenaryNma.height = 0.0f;
            m_pMercenaryNma.acceleration = 360.0f;
            m_pMercenaryNma.angularSpeed = 360.0f;
        }
        m_pMercenaryNma.enabled = true;
        o.transform.position = Common.NavSamplePosition( o.transform.position );

        // The FollowObject child's own agent and the MuoseSpin component are disabled, so only the
        // root agent moves the companion.
        Transform tf = o.transform.Find("FollowObject");
        if (tf != null)
        {
            NavMeshAgent nma = tf.GetComponent<NavMeshAgent>();
            if (nma != null)
            {
                nma.enabled = false;
            }
        }

        MuoseSpin muose = o.GetComponent<MuoseSpin>();
        if (muose != null)
        {
            muose.enabled = false;
        }

        Transform shadow = o.transform.FindChild( "shadow" );
        if (shadow)
        {
            shadow.transform.localPosition = Vector3.zero;
        }

        // The model stays hidden until its animator controller arrives; LoadMercenaryAcnimatorCtrl
        // shows it again.
        o.SetActive(false);
        LoadHelp.LoadObject(string.Empty, mmcontent.AniPath, ThreadPriority.Normal, this.LoadMercenaryAcnimatorCtrl, false, true);

        // Child rigidbodies become kinematic with collisions off, so physics does not move the
        // limbs. The root and the bodies named TriggerObject or TriggerRange are left unchanged.
        Rigidbody[] rigidbodyList = o.GetComponentsInChildren<Rigidbody>(true);
        for (int i = 0, imax = rigidbodyList.Length; i < imax; ++i)
        {
            Rigidbody rigidbody = rigidbodyList[i];
            if (rigidbody.transform == o.transform)
            {
                continue;
            }

            string sName = rigidbody.transform.name;
            if (sName.Equals("TriggerObject") || sName.Equals("TriggerRange"))
            {
                continue;
            }

            rigidbody.isKinematic = true;
            rigidbody.detectCollisions = false;
        }

        UpdateMercenaryWeapon(mcontent.WeaponID);

        SingletonObject<MercenaryNameMediator>.GetInst().SetName(m_mercenaryData, o);
    }

    /// <summary>
    /// Copies the controller from the loaded asset onto the model's Animator and turns off root
    /// motion, so the nav agent alone moves the model. It then shows the model and wraps the
    /// Animator in a CAnimator. This is the step MercenaryUpdate waits for.
    /// </summary>
    private void LoadMercenaryAcnimatorCtrl(string interim, UnityEngine.Object asset)
    {
        GameObject srcObj = (GameObject)asset;

        Animator srcAnimator = srcObj.GetComponent<Animator>();
        if (null == srcAnimator)
        {
            MyLog.LogError(" can not find animator source: " + srcObj.name);
            return;
        }

        if (null == m_mercenaryObj || null == m_mercenaryObj.gameCObject)
        {
            return;
        }

        Animator animator = m_mercenaryObj.gameCObject.GetComponent<Animator>();
        animator.runtimeAnimatorController = srcAnimator.runtimeAnimatorController;
        animator.applyRootMotion = false;
        animator.enabled = true;
        m_mercenaryObj.gameCObject.SetActive(true);

        m_pMercenaryAnimator = new CAnimator(animator, 0);

        UpdataMercenarySpeed();
    }

    public void UpdataMercenarySpeed()
    {
        if( null == m_mercenaryData )
        {
            return;
        }

        // 设置 NMA
        if (null == m_pMercenaryNma)
        {
            return;
        }

        MercenaryContent mcontent = HolderManager.m_MercenaryHolder.GetStaticInfo(m_mercenaryData.MercenaryID);
        if (null == mcontent)
        {
            return;
        }

        // Agent speed is the card's speed attribute times the table's MoveSpeed: 1.2 × 3 gives
        // 3.6. The animation plays at the attribute alone, 1.2.
        stCharacterCard cardAttr = SingletonObject<MercenaryManager>.GetInst().GetCard(m_mercenaryData, 1);
        m_pMercenaryNma.speed = (float)(cardAttr.GetAttr(EnumAttr.ATTR_SPEED) * mcontent.MoveSpeed);
        m_pMercenaryAnimator.Speed = (float)cardAttr.GetAttr(EnumAttr.ATTR_SPEED);
    }

    /// <summary>
    /// ModelPath[0] is the left-hand model and [1] the right-hand one, with "0" meaning none. Each
    /// hand's old weapon is destroyed before its replacement loads, and a hand marked "0" keeps
    /// whatever it already had.
    /// </summary>
    private void UpdateMercenaryWeapon(int weaponid)
    {
        EquipContent econtent = HolderManager.m_EquipHolder.GetStaticInfo(weaponid);
        if (null != econtent)
        {
            List<string> wideo = econtent.ModelLoader.ModelPath;

            // 左手
            if( !wideo[0].Equals("0") )
            {
                if( null != m_pMercenaryLeftWeaponObject )
                    m_pMercenaryLeftWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);

                m_pMercenaryLeftWeaponObject = new CObject(wideo[0]);
                m_pMercenaryLeftWeaponObject.CallBack = LoadMercenaryLeftWeaponCompleted;
                m_pMercenaryLeftWeaponObject.IsMemoryFactory = true;
                m_pMercenaryLeftWeaponObject.ObjectType = eObjectType.Weapon;
                m_pMercenaryLeftWeaponObject.LoadObject();
            }

            // 右手
            if (!wideo[1].Equals("0"))
            {
                if( null != m_pMercenaryRightWeaponObject )
                    m_pMercenaryRightWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);

                m_pMercenaryRightWeaponObject = new CObject(wideo[1]);
                m_pMercenaryRightWeaponObject.CallBack = LoadMercenaryRightWeaponCompleted;
                m_pMercenaryRightWeaponObject.IsMemoryFactory = true;
                m_pMercenaryRightWeaponObject.ObjectType = eObjectType.Weapon;
                m_pMercenaryRightWeaponObject.LoadObject();
            }
        }
    }

    /// <summary>
    /// Parents the weapon to the bone "Bip01 Prop2" and zeroes its local offset and rotation at
    /// unit scale, so it sits exactly on the bone.
    /// </summary>
    private void LoadMercenaryLeftWeaponCompleted(GameObject o, params System.Object[] args)
    {
        if (null == o)
        {
            return;
        }

        o.transform.parent = Common.GetBone(m_mercenaryObj.transform, "Bip01 Prop2");
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Same as the left hand, but on "Bip01 Prop1".
    /// </summary>
    private void LoadMercenaryRightWeaponCompleted(GameObject o, params System.Object[] args)
    {
        if (null == o)
        {
            return;
        }

        o.transform.parent = Common.GetBone(m_mercenaryObj.transform, "Bip01 Prop1");
        o.transform.localPosition = Vector3.zero;
        o.transform.localRotation = Quaternion.identity;
        o.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Destroys the model and both weapons and clears their references. The agent is disabled but
    /// kept. The animator is cleared, so MercenaryUpdate does nothing until the next load chain
    /// finishes.
    /// </summary>
    public void DestroyMercenary()
    {
        if( null != m_mercenaryObj )
        {
            m_mercenaryObj.DestroyGameObject(eObjectDestroyType.Memory);
            m_mercenaryObj = null;
        }

        if( null != m_pMercenaryLeftWeaponObject )
        {
            m_pMercenaryLeftWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);
            m_pMercenaryLeftWeaponObject = null;
        }

        if (null != m_pMercenaryRightWeaponObject)
        {
            m_pMercenaryRightWeaponObject.DestroyGameObject(eObjectDestroyType.Memory);
            m_pMercenaryRightWeaponObject = null;
        }

        if (null != m_pMercenaryNma)
        {
            m_pMercenaryNma.enabled = false;
        }

        m_pMercenaryAnimator = null;

		SingletonObject<MercenaryNameMediator>.GetInst().ClearName();
    }

    private void MercenaryUpdate()
    {
        if( null == m_mercenaryObj )
        {
            return;
        }

        if (null == m_pMercenaryAnimator )
        {
            return;
        }

        // animator 
        m_pMercenaryAnimator.Update();

        // ai
        float distance = Common.Get2DVecter3Length(m_mercenaryObj.Position, m_myTrans.position);
        // Beyond 5 units the companion runs toward the avatar; at 4 or closer it stops and idles.
        // Between 4 and 5 (for example 4.5) it keeps its current action, so it does not switch
        // every frame near one boundary.
        if (distance > 5.0f)
        {
            m_pMercenaryNma.SetDestination(m_myTrans.position);
            m_pMercenaryAnimator.PlayAction("run", m_pMercenaryAnimator.Speed, false, null, 0.05f, null);
        }
        else if (distance <= 4.0f)
        {
            m_pMercenaryNma.Stop();
            m_pMercenaryAnimator.PlayAction("idle", 1.0f, false, null, 0.1f, null);
        }
    }

    /// <summary>
    /// The base release runs first, then the companion and the title name are removed.
    /// </summary>
    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);

        DestroyMercenary();

		SingletonObject<TitleNameMediator>.GetInst().ClearName();
    }

    #endregion
}
