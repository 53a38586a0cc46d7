/*
 * Turns an NPC's rig into a physics ragdoll and gives it a short push. Init gathers the child
 * rigidbodies, strips the calf and forearm bodies and starts with the ragdoll off. AddForce
 * switches the ragdoll on and records the force, bone and start time. Update, called each frame,
 * then pushes every body for the first 0.1 s, and Release ends the push. Init must run first,
 * because every other member depends on the object and bodies it stores.
 */
using UnityEngine;

/// <summary>
/// 布娃娃
/// </summary>
public class CRagdoll
{
	// -----------------------------------------------

	public CRagdoll()
	{
		// A start time of zero marks that no push is pending, and Update returns early on it.
		m_fStartTime = 0;
	}

	// -----------------------------------------------
	public void Init(CBaseNpc monster)
	{
		if (monster.GetObject () == null) 
		{
			// m_pNpcObj stays null here, so ApplyRagdoll becomes a no-op and AddForce only logs an
			// error.
			return;
		}
		Transform tTrans = monster.GetTransform();
		
		m_pNpcObj			= monster.GetObject ();
		m_ragdollTrans		= tTrans;

		// Passing true includes bodies on inactive children.
		m_rigidboyds 		= tTrans.GetComponentsInChildren<Rigidbody>(true);
		for(int i = 0, count = m_rigidboyds.Length; i < count; ++i)
		{
			Rigidbody rg = m_rigidboyds[i];
			
			// These four limb bones lose their collider, joint and rigidbody, so they are no
			// longer simulated on their own.
			if(rg.name == "Bip01 L Calf" || rg.name == "Bip01 R Calf" || rg.name == "Bip01 L Forearm" || rg.name == "Bip01 R Forearm")
				DestoryCompent(rg);
		}
		
		// Destroy takes effect at the end of the frame, so this array can still hold the stripped
		// bodies; the later loops skip them once they compare equal to null.
		m_rigidboyds = tTrans.GetComponentsInChildren<Rigidbody>(true);

		uint key = (uint)monster.CurrBattleScene.GetSceneLoader().Key;
		
		m_bIgnoreAcitve = false;
		
		// Start state: Animator and CharacterController on, bodies kinematic with collisions off.
		ApplyRagdoll	= false;
	}
	
	// -----------------------------------------------
	private void DestoryCompent(Rigidbody rg)
	{
		// The collider and joint go before the rigidbody because a CharacterJoint depends on a
		// Rigidbody on the same object.
		Collider collider = rg.gameObject.GetComponent<Collider>();
		if(null != collider)
			GameObject.Destroy(collider);
			
		CharacterJoint compent = rg.gameObject.GetComponent<CharacterJoint>();
		if(null != compent)
			GameObject.Destroy(compent);
		
		GameObject.Destroy(rg);
	}

	// -----------------------------------------------
	public bool ApplyRagdoll
	{
		get
		{
			if(m_pNpcObj == null)				
				return false;
			
			return m_bRagdoll;			
		}
		// True hands the pose from the Animator and CharacterController to physics by making the
		// bodies dynamic and colliding; false reverses this.
		set
		{
			if(m_pNpcObj == null)
				return;
			
			m_bRagdoll = value;

			Transform npc 			= m_pNpcObj.gameCObject.transform;			
			// 动画关闭
			CharacterController cc	= npc.GetComponent<CharacterController>();
			if(null != cc)
			{
				cc.enabled	= !value;
			}

			Animator ator	= npc.GetComponent<Animator>();
			if(null != ator)
			{
				ator.enabled = !value;
			}
			
			// 布娃娃开启
			for(int i = 0, count = m_rigidboyds.Length; i < count; ++i)
			{
				Rigidbody rg = m_rigidboyds[i];
				
				// The root body and bodies that are already destroyed are left untouched.
				if(rg == null || rg.transform == npc)
					continue;
					
				string name	= rg.transform.name;
				// Trigger helpers keep their own physics settings.
				if(name.Equals("TriggerObject") || name.Equals("TriggerRange"))
				{
					continue;
				}
				
				rg.isKinematic		= !value;
				rg.detectCollisions	= value;
			}
		}	
	}
	
	// -----------------------------------------------
	public void AddForce(string bindName, Vector3 force)
	{
		if(m_pNpcObj == null)
		{
			MyLog.LogError(" Error ! Ragdoll npc is desotry ! ");
			return;
		}
		
		// The bone only has to exist; the force itself is applied to every body, not just this
		// bone.
		Transform tra = Common.GetBone(m_ragdollTrans, bindName);
		if(null == tra)
		{
			MyLog.LogError(" Error ! can not find transform : " + bindName + " in transform : " + m_ragdollTrans.name);
			return;
		}
		
		ApplyRagdoll	= true;

		// Real time ignores Time.timeScale, so the push window is not stretched by slow motion.
		m_fStartTime	= Time.realtimeSinceStartup;
		m_force			= force;
		m_bindTrans		= tra;
	}

	// -----------------------------------------------
	public void Update()
	{
		if(m_fStartTime == 0f)
		{
			return;
		}

		if(m_pNpcObj == null || null == m_bindTrans)
			return;

		// For example, with a start of 10.00, frames at 10.03 and 10.08 each add the force, and a
		// frame at 10.12 does not. The total push therefore grows with the frame count, and
		// VelocityChange ignores mass.
		if(Time.realtimeSinceStartup - m_fStartTime < 0.1f)
		{
			// 力
			Transform npc 			= m_pNpcObj.gameCObject.transform;
			for(int i = 0, count = m_rigidboyds.Length; i < count; ++i)
			{
				Rigidbody rg = m_rigidboyds[i];
				
				if(rg == null || rg.name == npc.name)
					continue;
				
				rg.AddForce(m_force, ForceMode.VelocityChange);
			}
		}
	}

	// -----------------------------------------------
	public void Release()
	{
		// Resetting the sentinel stops any remaining push.
		m_fStartTime = 0;
	}
	
	// ------------------------------------------------
	private Transform m_ragdollTrans;					// 布娃娃对象 
	private Rigidbody[] m_rigidboyds;					// 钢体属性

	private CObject			m_pNpcObj		= null;
	private bool			m_bRagdoll 		= false;
	private Transform 		m_bindTrans		= null;				// 绑定点
	private Vector3			m_force			= Vector3.zero;		// 力
	
	private float			m_fStartTime	= 0;
	
	private string			m_szForceBind	= null;
	// ------------------------------------------------
	private bool			m_bIgnoreAcitve = false;
	
};
