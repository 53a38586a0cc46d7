/*
 * Loads and manages scene NPC models. HomeNpcAvatar takes its settings from a HomeNPCContent, and
 * InitAvatar starts an asynchronous CObject load. When the model arrives, LoadNpcCompleted places
 * it, scales it, puts it on the interaction layer and may request an animator controller.
 * LoadAcnimatorCtrl then applies that controller, plays the idle state and wraps the Animator in a
 * CAnimator. The base class's Show and PlayAction skip their work until the loaded object or the
 * CAnimator exists.
 */
using System;
using UnityEngine;

using Object = UnityEngine.Object;

//场景 NPC  
public class CHomeBaseNpc
{
    protected HomeNPCContent m_pNpcLoader;
    protected Transform m_npcTrans;
    protected GameObject m_npcGameObj;
    protected Vector3 m_npcPostion;
    /// <summary>
    /// Assigned in InitAvatar before loading finishes, so Release can reach it even if the model
    /// never arrives.
    /// </summary>
    protected CObject m_npcCObj;
    /// <summary>
    /// Stays null until a controller asset has been applied, so PlayAction is ignored before then.
    /// </summary>
    protected CAnimator m_animator;          //动作控制（动画）
    protected eActionState m_animationState;
    protected Timer m_animationTimer = new Timer();   //动画播放时间记录

    public CHomeBaseNpc()
    {
    }
    public Timer animationTimer
    {
        get { return m_animationTimer; }
        set { m_animationTimer = value; }
    }
    public eActionState animationState
    {
        get { return m_animationState; }
        set { m_animationState = value; }
    }
    public CAnimator npcAnimator
    {
        get { return m_animator; }
        set { m_animator = value; }
    }
    public virtual HomeNPCContent homeNpcLoader
    {
        get { return m_pNpcLoader; }
    }
    public Transform transform
    {
        get { return m_npcTrans; }
    }
    public GameObject gameObject
    {
        get { return m_npcGameObj; }
    }
    public Vector3 npcposition
    {
        get { return m_npcPostion; }
        set { m_npcPostion = value; }
    }
    public CObject npcCObj
    {
        get { return m_npcCObj; }
    }
    public virtual void Release()
    {
        if (m_npcCObj != null)//删除Avatar对象
        {
            m_npcCObj.DestroyGameObject(eObjectDestroyType.Memory);
        }
    }
    public void Show(bool bShow)
    {
        if (m_npcCObj != null)
        {
            if (m_npcCObj.GetObj() != null)
            {
                m_npcCObj.GetObj().SetActive(bShow);
            }
        }
    }
    public void PlayAction(string actionName)
    {
        if (m_animator != null)
        {
            m_animator.PlayAction(actionName, 1f, true, null, 0.05f, null);
        }
    }
}
// NPC的角色  
public class HomeNpcAvatar : CHomeBaseNpc
{
    public HomeNpcAvatar(HomeNPCContent loader)
    {
        m_pNpcLoader = loader;
    }

    //形象初始化 
    public void InitAvatar(uint id)
    {
        m_npcCObj = new CObject(m_pNpcLoader.ResPath);
        m_npcCObj.Name = id.ToString();
        m_npcCObj.CallBack = LoadNpcCompleted;
        m_npcCObj.IsMemoryFactory = true;
        m_npcCObj.ObjectType = eObjectType.Monster;
        m_npcCObj.BornPosition = m_pNpcLoader.Position;
        // This holds the configured position only until LoadNpcCompleted overwrites it with the
        // loaded transform's position.
        m_npcPostion = m_pNpcLoader.Position;
        m_npcCObj.LoadObject();
    }

    //加载回调
    private void LoadNpcCompleted(GameObject o, params object[] args)
    {
        if (null != o)
        {
            m_npcTrans = o.transform;
            // Read before the direction and scale below are applied.
            npcposition = m_npcTrans.position;
            m_npcGameObj = o;
            o.transform.eulerAngles = m_pNpcLoader.Direction;    //设置方向
            float size = m_pNpcLoader.Size;
            o.transform.localScale = new Vector3(size, size, size);            //设置大小
        }

        if (null == o)
            return;

        Common.SetObjectAlllayer(o, (int)eLayerMask.INTERACTION);//自己layer设为交互
        CharacterController con = m_npcTrans.GetComponent<CharacterController>();
        if (con != null)
        {
            con.enabled = true;//启用CharacterController
            // Controllers 5 or taller get a fixed smaller capsule; for example, height 6 becomes
            // height 3.18, radius 2, with the centre 2.22 up.
            if (con.height >= 5.0f)
            {
                //角色高5.0F 调整位置
                con.center = new Vector3(0.0f, 2.22f, 0.0f);
                con.height = 3.18f;
                con.radius = 2.0f;
            }

            // Animator loading is reached only when the root has a CharacterController; otherwise
            // the object keeps whatever active state it loaded with.
            string strAnimat = m_pNpcLoader.AnimatorPath;
            // "0" counts as no controller, the same as an empty path.
            if (!string.IsNullOrEmpty(strAnimat) && !strAnimat.Equals("0"))
            {
                // Kept hidden so the model never appears without animation; LoadAcnimatorCtrl
                // activates it only if the loaded asset carries an Animator.
                o.SetActive(false);
                LoadHelp.LoadObject(string.Empty, strAnimat, ThreadPriority.Normal, LoadAcnimatorCtrl, false, true);
            }
            else
            {
                o.SetActive(true);
            }

        }

    }

    //加载动作控制
    private void LoadAcnimatorCtrl(string interim, Object asset)
    {
        // The controller callback can arrive even if the model load produced no object, so it does
        // nothing then.
        if (null == m_npcTrans)
            return;

        GameObject o = (GameObject)asset;
        if (o != null)
        {
            Animator animation = o.GetComponent<Animator>();
            if (animation == null)
                return;

            Animator anim = m_npcTrans.GetComponent<Animator>();
            // Only the controller is taken from the loaded asset; the NPC's own Animator plays it.
            anim.runtimeAnimatorController = animation.runtimeAnimatorController;
            anim.applyRootMotion = false;	//是否使用动画里面位移属性
            m_npcGameObj.SetActive(true);
            m_animationState = eActionState.Idle;	//默认站立
            anim.Play(stStateData.GetActionName(m_animationState));
            m_animator = new CAnimator(anim, 0);
        }
    }

}
