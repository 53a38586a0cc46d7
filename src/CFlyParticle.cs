/*
 * Runs a projectile-style particle that flies out from a source transform. The constructor reads
 * speed, acceleration and range arguments from the particle config. LoadParticleCompleted places
 * the loaded object at the source with its angle and offset, then sets up its trigger collider, an
 * optional rigidbody with a collision callback, and its trails. Subclasses move the object each
 * frame using TrueSpeed and react to hits by overriding FlyCollision, which is wired only in
 * rigidbody mode. Update ends the flight after a maximum lifetime, and Remove hides tagged
 * children and fades trails before the base removal runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public abstract class CFlyParticle : CParticle
{ 
    /// <summary>
    /// Lifetime in seconds, counted from m_fStartFlyTime; Update removes the particle once it is
    /// exceeded.
    /// </summary>
    protected float m_fMaxDuration = 20;
    protected SkillContent m_pSkillInfo = null;
    protected bool m_bShow = false;
	protected Transform m_srcTrans = null;
	protected CParticleHitInfo m_hitResultInfo = null;
	/// <summary>
	/// Holds the config's FlyArgs. Subclasses read index 0 as the maximum distance, and loading
	/// compares index 2 with 180 for chase particles.
	/// </summary>
	protected List<float> m_rangeArgs = new List<float>();


	/// <summary>
	/// The constructor overwrites these two fields with FlySpeed[0] and FlySpeed[1]; the -1 values
	/// never survive construction.
	/// </summary>
	protected float m_fFlySpeed = -1.0f;
	protected float m_fAcceleratedSpeed = -1.0f;
	/// <summary>
	/// Set to Time.time when the object finishes loading, and pushed forward while paused, so that
	/// paused time counts toward neither speed nor lifetime.
	/// </summary>
	protected float m_fStartFlyTime = 0.0f;
    private bool m_bRigidbody = false;
	protected TrailManange[] m_trails = null;
	public CFlyParticle(uint uiParticleIndex, uint uiParticleType, Transform srcTrans, bool bRigidBody, CParticleHitInfo hitResultInfo)
        :base(uiParticleIndex, uiParticleType, false)
    {
		m_hitResultInfo = hitResultInfo;
		m_srcTrans = srcTrans;
		m_bRigidbody = bRigidBody;
		// FlySpeed must hold at least two entries: the start speed and then the acceleration.
		List<float> flyFlySpeed = m_pParticleInfo.FlySpeed;
		this.m_rangeArgs = m_pParticleInfo.FlyArgs;
		m_fFlySpeed = flyFlySpeed[0];
		m_fAcceleratedSpeed = flyFlySpeed[1];
    }
	/// <summary>
	/// Speed grows linearly with flight time: start speed 10 and acceleration 2, 3 s after launch,
	/// give 10 + 2 * 3 = 16 units per second. Nothing clamps the result.
	/// </summary>
	protected float TrueSpeed
	{
		get 
		{
			float speed = m_fFlySpeed + m_fAcceleratedSpeed * (Time.time - m_fStartFlyTime);
			return speed;
		}
	}
    public override void Remove(Type type = null)
    {
        if (null == MyTrans)
            return;

        // The state changes before anything else, so subclass Update methods, which move the
        // particle only in the Update state, stop steering it during the delay below.
        m_state = eParticleState.WaitToDelete;
        bool times = false;
        // GetComponentsInChildren also returns MyTrans itself, so a tagged root is hidden as well.
        Transform[] trans = MyTrans.GetComponentsInChildren<Transform>();
        for (int i = 0, max = trans.Length; i < max; ++i)
        {
            if (trans[i].CompareTag("FlyingObject"))
            {
                trans[i].gameObject.SetActive(false);
                times = true;
            }
        }
        if (m_trails != null)
        {
            for (int i = 0, max = m_trails.Length; i < max; i++)
            {
                m_trails[i].FadeOut();
            }
        }
        // If anything tagged was hidden, the base removal waits 0.3 s after the trails start
        // fading; otherwise it runs at once.
        if (times)
        {
            SingletonObject<UnityCallBackManager>.GetInst().AddCallBack(0.3f, DelayDestory);
        }
        else
        {
            DelayDestory();
        }
    }
    /// <summary>
    /// Takes params args so it can be passed to the callback manager as well as called directly.
    /// </summary>
    private void DelayDestory(params object[] args)
    {
        base.Remove();
    }
    protected override void LoadParticleCompleted(GameObject o, params object[] args)
	{
		base.LoadParticleCompleted(o,args);
		if (null == o)
			return;
		if (null == m_srcTrans)
			return;
		// The flight clock starts when loading completes, not at construction, so load time
		// doesn't count toward TrueSpeed or the lifetime.
		m_fStartFlyTime = Time.time;

		Transform trans = MyTrans;

        SetParticleSimulationSpace(false);
		trans.position = m_srcTrans.position;
		trans.forward = m_srcTrans.forward;

		// After the object is aligned with the source's forward, it is yawed about its own up axis
		// by the configured OffsetAngel degrees.
		trans.rotation *= Quaternion.Euler(new Vector3(0.0f, m_pParticleInfo.OffsetAngel, 0.0f));

		// For chase particles whose third range argument is below 180, the forward and side
		// offsets are capped at 0.3: an x offset of 1.5 becomes 0.3, while 0.2 stays 0.2.
		if (this as CChaseFlyParticle != null && m_rangeArgs[2] < 180)
		{
			m_offsetPos.x = Mathf.Min(m_offsetPos.x, 0.3f);
			m_offsetPos.z = Mathf.Min(m_offsetPos.z, 0.3f);
		}

		// The offset is in local axes: x goes forward, y goes up, and z goes left because right is
		// negated. For example, (1, 0.5, 0.2) moves the object 1 forward, 0.5 up and 0.2 left.
		trans.position += trans.forward * m_offsetPos.x + trans.up * m_offsetPos.y + trans.right * -1.0f * m_offsetPos.z;
        SetParticleSimulationSpace(true);

		SetActive(o);

		// With no box collider, the method returns before the trails are collected, so m_trails
		// stays null and Remove skips the fade.
		BoxCollider collider = o.GetComponentInChildren<BoxCollider>();
		if (null == collider)
		{
            MyLog.LogError( "flyeffect " + m_pParticleInfo.Key + " can't find boxcollider");
			return;
		}

		collider.isTrigger = true;
        // The collider height is raised to at least 1; widths are left as they are.
        if (collider.size.y < 1.0f)
        {
            collider.size = new Vector3(collider.size.x, 1.0f, collider.size.z);
        }
		if (m_bRigidbody)
		{
			Rigidbody body = o.GetComponent<Rigidbody>();
			if (null == body)
			{
				body = o.AddComponent<Rigidbody>();
			}

			// The body is non-kinematic so it takes part in trigger contacts, but every axis is
			// frozen, so only subclass transform updates move it.
			body.useGravity = false;
            body.isKinematic = false;
            body.constraints = RigidbodyConstraints.FreezeAll;

			Collider srcCollider = m_srcTrans.GetComponent<Collider>();

            // Contacts with the source's own collider are ignored so the projectile does not hit
            // whoever launched it.
            Common.IgnoreCollision(srcCollider, collider,true);

			CCollision collision = o.GetComponent<CCollision>();
			if (null == collision)
			{
				collision = o.AddComponent<CCollision>();
			}
			collision.enabled = true;
			collision.Callback = new CCollision.OnCollision(FlyCollision);
			

			collider.enabled = true;
		}
		else
		{
			// Without a rigidbody the collider is switched off, so FlyCollision is never called
			// for this particle.
			collider.enabled = false;
		}
		// Inactive trails are included. Disabled trail components are re-enabled, but only those
		// set to EStartWith are started here.
		m_trails = o.GetComponentsInChildren<TrailManange>(true);
		for (int i = 0, max = m_trails.Length; i < max; i++)
		{
			if (!m_trails[i].enabled)
				m_trails[i].enabled = true;
			if (m_trails[i].StartOption ==  TrailManange.eStartOption.EStartWith)
			{
				m_trails[i].StartTrail();
			}
		}
	}

    public override void Update()
    {
        base.Update();
        if (m_bPause)
        {
            // Adding each paused frame's delta keeps Time.time - m_fStartFlyTime frozen, which
            // freezes both TrueSpeed and the lifetime check.
            m_fStartFlyTime += Time.deltaTime;
        }
        // With a start at 5.0 s and a maximum of 20, the first frame after 25.0 s removes the
        // particle.
        if (Time.time - m_fStartFlyTime > m_fMaxDuration)
        {
            Remove();
            return;
        }
    }

    /// <summary>
    /// Does nothing by default; the rigidbody setup routes trigger contacts here.
    /// </summary>
    protected virtual void FlyCollision(Collider tagetCollider, Collider myCollider)
    { 
  
    }
}
