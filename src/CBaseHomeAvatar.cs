/*
 * The player's avatar in the home town (base of CPlayer). Init loads the hero's model at the
 * given place through a CObject; when it arrives LoadAvatarCompleted gives it a nav agent, wraps
 * its Animator, sets the speed from the hero's card, attaches the relic and idles. SetDestPosition
 * runs it to a point over the nav mesh; the run state leaves once CheckReached says it is there.
 */
using UnityEngine;

public class CBaseHomeAvatar
{
    protected Transform m_myTrans;
    protected CObject m_pObject;
    protected NavMeshAgent m_nma;
    protected CHomeStateMgr m_stateMgr;
    protected CAnimator m_animator;
    protected PlayerContent m_pPlayerLoader;
    protected ReliceLoad m_reliceLoad = new ReliceLoad();
    protected Vector3 m_destPosition;

    public CBaseHomeAvatar()
    {
        m_stateMgr = new CHomeStateMgr(this);
    }

    public Transform transform
    {
        get { return m_myTrans; }
    }

    public GameObject gameObject
    {
        get { return m_myTrans == null ? null : m_myTrans.gameObject; }
    }

    /// <summary>Loads the hero's model at the position; the rest happens when it has loaded.</summary>
    public void Init(Vector3 position, Quaternion rotation, int playerID)
    {
        Release(eObjectDestroyType.Memory);
        m_pPlayerLoader = HolderManager.m_PlayerHolder.GetStaticInfo(playerID);
        if (m_pPlayerLoader == null)
        {
            MyLog.LogError("CBaseHomeAvatar::Init no player " + playerID);
            return;
        }
        m_pObject = new CObject(m_pPlayerLoader.ModelPath);
        m_pObject.Name = playerID.ToString();
        m_pObject.Layer = DEFINE.AVATAR_LAYER;
        m_pObject.BornPosition = Common.NavSamplePosition(position);
        m_pObject.BornRotation = rotation;
        m_pObject.CallBack = LoadAvatarCompleted;
        m_pObject.LoadObject();
    }

    protected virtual void LoadAvatarCompleted(GameObject o, params object[] args)
    {
        if (o == null)
        {
            return;
        }
        m_myTrans = o.transform;
        m_nma = o.GetComponent<NavMeshAgent>();
        if (m_nma == null)
        {
            m_nma = o.AddComponent<NavMeshAgent>();
        }
        m_nma.enabled = true;
        Animator animator = o.GetComponent<Animator>();
        if (animator != null)
        {
            animator.applyRootMotion = false;
            m_animator = new CAnimator(animator, 0);
        }
        UpdatePlayerSpeed();
        ReloadRelice();
        EnterState(eActionState.Idle);
    }

    public Vector3 GetPosition()
    {
        if (m_myTrans == null)
        {
            return m_pObject == null ? Vector3.zero : m_pObject.BornPosition;
        }
        return m_myTrans.position;
    }

    /// <summary>Run speed: the card's speed attribute times the hero's move speed.</summary>
    public void UpdatePlayerSpeed()
    {
        if (m_pPlayerLoader == null)
        {
            return;
        }
        float attrSpeed = (float)SingletonObject<AvatarDataManager>.GetInst().CurrCharacterCard.GetAttr(EnumAttr.ATTR_SPEED);
        if (attrSpeed <= 0f)
        {
            attrSpeed = 1f;
        }
        if (m_nma != null)
        {
            m_nma.speed = attrSpeed * m_pPlayerLoader.m_moveSpeed;
        }
        m_stateMgr.RunState.SetActionSpeed(attrSpeed);
    }

    /// <summary>Shows the relic the god road gives (none when it gives none).</summary>
    public void ReloadRelice()
    {
        ReloadRelice(SingletonObject<GodRoadManager>.GetInst().GetExtraArg(eGodRoadExtraType.Relice));
    }

    public void ReloadRelice(int reliceID)
    {
        if (m_myTrans == null)
        {
            return;
        }
        if (reliceID == 0)
        {
            m_reliceLoad.Release();
            return;
        }
        m_reliceLoad.ReloadRelice(reliceID, m_myTrans);
    }

    public void EnterState(eActionState state)
    {
        m_stateMgr.EnterState(state);
    }

    public void LeaveState(eActionState state)
    {
        if (m_stateMgr.GetActionState() == state)
        {
            m_stateMgr.EnterState(eActionState.Idle);
        }
    }

    public void PlayAction(eActionState state, float speed, bool bLoop, float fade)
    {
        if (m_animator != null)
        {
            m_animator.PlayAction(stStateData.GetActionName(state), speed, bLoop, null, fade, null);
        }
    }

    public void StopNavMeshAgent()
    {
        if (m_nma != null && m_nma.enabled)
        {
            m_nma.Stop();
        }
    }

    /// <summary>Runs to the point over the nav mesh.</summary>
    public void SetDestPosition(Vector3 dest)
    {
        if (m_nma == null)
        {
            return;
        }
        m_destPosition = dest;
        m_nma.enabled = true;
        m_nma.SetDestination(dest);
        EnterState(eActionState.RunInHome);
    }

    public bool CheckReached()
    {
        if (m_nma == null || m_myTrans == null)
        {
            return true;
        }
        return Common.GetHorizontalDis(m_destPosition, m_myTrans.position) <= 0.1f;
    }

    public virtual void Update()
    {
        m_stateMgr.Update();
        if (m_animator != null)
        {
            m_animator.Update();
        }
    }

    public virtual void Release(eObjectDestroyType type)
    {
        m_reliceLoad.Release();
        if (m_pObject != null)
        {
            m_pObject.DestroyGameObject(type);
            m_pObject = null;
        }
        m_myTrans = null;
        m_nma = null;
        m_animator = null;
    }
}
