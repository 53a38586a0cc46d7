/*
 * Flies a particle along a fixed direction toward a destination and reports character or wall
 * contacts through the hit callback. On load, the destination is resolved: a zero destination
 * becomes the maximum distance ahead, any other is projected along a ray, and for the explosion
 * type the result is snapped to the ground. The direction is then captured once in m_direction.
 * Each frame the particle only re-orients for its clamped orbit tilt, while its position advances
 * along m_direction at TrueSpeed. Once it is the maximum distance or more from the source, it is
 * removed, or for the explosion type it is turned to face straight down. Shared state includes the
 * target id list used by AddTarget and a weapon transform that is reset by a timer or on release.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class CNonChaseFlyParticle : CFlyParticle
{
    Vector3 m_dstPosition = Vector3.zero;
    List<uint> m_targetlist = null;
    float m_maxDistance = 0;
    /// <summary>
    /// Read from FlyOrbitList[0] and [1]. Update applies m_VAngle as pitch and m_HAngle as yaw.
    /// </summary>
    float m_HAngle = 0;
    float m_VAngle = 0;
    Transform m_bindTrans = null;

    /// <summary>
    /// The weapon child turned toward the destination is restored to identity rotation when this
    /// 0.1 s timer expires in Update, or on Release.
    /// </summary>
    Timer m_weaponTimer = null;
    Transform m_weaponTrans = null;
    /// <summary>
    /// Unit direction fixed at load; when the destination equals the start position, normalized
    /// returns zero and the particle never moves.
    /// </summary>
    Vector3 m_direction;
    public CNonChaseFlyParticle(uint uiParticleIndex, uint uiParticleType, Transform scrTrans, Vector3 dstPosition, CParticleHitInfo hitInfo)
        : base(uiParticleIndex, uiParticleType, scrTrans, true, hitInfo)
    { 
        m_targetlist = new List<uint>();
        List<float> flyOrbitList = m_pParticleInfo.FlyOrbitList;
        m_HAngle = flyOrbitList[0];
        m_VAngle = flyOrbitList[1];
        m_maxDistance = m_rangeArgs[0];
        m_dstPosition = dstPosition;

        string BindPoint = m_pParticleInfo.BindPoint;
        // The source bone named by BindPoint; its children are searched for the weapon transform.
        m_bindTrans = Common.GetBone(m_srcTrans, BindPoint);
    }

    protected override void LoadParticleCompleted(GameObject o, params object[] args)
    {
        base.LoadParticleCompleted(o, args);
        if (null == o)
            return;

        Transform trans = MyTrans;
        // A zero destination means none was given: with a maximum distance of 15, the point is 15
        // units along forward. A target exactly at the world origin gets the same treatment.
        if (m_dstPosition == Vector3.zero)
        {
            m_dstPosition = trans.position + trans.forward * m_maxDistance;
        }
		else
		{
            // The explosion type uses the horizontal distance to the given point; other types
            // always extend the ray to the maximum distance.
            float distance = ParticleType == eParticleType.NonChase_Explosion ? Common.Get2DVecter3Length(trans.position, m_dstPosition) : m_maxDistance;//直线爆炸类型计算2D长度

			m_dstPosition = Common.GetRayPosition(trans.position, m_dstPosition, distance);
		}
        if (ParticleType == eParticleType.NonChase_Explosion)
        {
            m_dstPosition = Common.GroundPosition(m_dstPosition, 10);
        }

        trans.LookAt(m_dstPosition);
        m_direction = (m_dstPosition - trans.position).normalized;
    }
    
	private void RotateHandCallback()
	{
		Transform trans = MyTrans;
		Vector3 direction = m_dstPosition- m_srcTrans.position;
		direction.y =0;
		// The destination direction is flattened before the angle test; if it lies more than 45
		// degrees off the source's facing, nothing changes, not even activation.
		if (Vector3.Angle(direction, m_srcTrans.forward) > 45)
		{
			return;
		}
		int childCount = m_bindTrans.childCount;
		if (childCount >0)
		{
			if (m_weaponTimer == null)
			{
				m_weaponTimer = new Timer();
			}
			m_weaponTimer.SetTimer(0.1f);
			for (int i =0; i< childCount; ++i)
			{
				Transform child = m_bindTrans.GetChild(i);
				// The first child whose name contains "resources/" is aimed at the destination,
				// keeping only its yaw, and the 0.1 s timer is restarted.
				if (child.name.Contains("resources/"))
				{
					m_weaponTrans = child;
					m_weaponTrans.LookAt(m_dstPosition);
					m_weaponTrans.localRotation = Quaternion.Euler(new Vector3(0,m_weaponTrans.localRotation.eulerAngles.y,0));
					break;
				}
			}
		}
		if (null != trans && null != trans.gameObject)
		{
			trans.gameObject.SetActive(true);
		}
	}

    public bool AddTarget(uint uiIndex)
    {
        // Returns true only the first time an id is added; repeats leave the list unchanged and
        // return false.
        if (m_targetlist.Contains(uiIndex))
            return false;

        m_targetlist.Add(uiIndex);

        return true;
    }
    public override void Release(eObjectDestroyType type)
    {
        base.Release(type);
        ResetWeapon();
    }
    private void ResetWeapon()
    {
        if (null != m_weaponTrans)
        {
            m_weaponTrans.localRotation = Quaternion.identity;
            m_weaponTrans = null;
        }
    }
    protected override void FlyCollision(Collider tagetCollider, Collider myCollider)
    {
        // The source is recognised by comparing transform hash codes, and contacts with it are
        // skipped.
        if (tagetCollider.transform.GetHashCode() == m_srcTrans.GetHashCode())
            return;

        if (!tagetCollider.gameObject.activeSelf)
            return;

        // Character and wall contacts stay enabled here; only colliders on other layers are set to
        // be ignored afterwards.
        int layer = tagetCollider.gameObject.layer;
        switch (layer)
        {
            case LayerInfo.Friend:
            case LayerInfo.Emy:
                {
                    switch ((eParticleType)ParticleType)
                    {
                        case eParticleType.NonChase_Penetration:
                        case eParticleType.NonChase_Archery:
                            {
                                if (m_hitResultInfo != null && m_hitResultInfo.hitCallback != null)
                                {
                                    // The root object's name must be a numeric id;
                                    // Convert.ToUInt32 throws for any other name.
                                    uint uiTargetIndex =Convert.ToUInt32(tagetCollider.transform.root.name);
                                    m_hitResultInfo.hitCallback(m_uiParticleIndex, uiTargetIndex, m_hitResultInfo.skillLoaderKey, eChaseState.None, m_hitResultInfo.byScript);
                                }
                            }
                            break;
                    }
                }
                break;
            case LayerInfo.Wall:
                {
                    if (ParticleType == eParticleType.NonChase_Explosion)
                    {
                        if (m_hitResultInfo != null && m_hitResultInfo.hitCallback != null)
                        {
                            // Wall hits are reported with target id 0, and only for the explosion
                            // type.
                            m_hitResultInfo.hitCallback(m_uiParticleIndex, 0, m_hitResultInfo.skillLoaderKey, eChaseState.None, m_hitResultInfo.byScript);
                        }

                    }
                }
                break;
            default:
                {
                    if (tagetCollider.enabled)
                    {
                        Common.IgnoreCollision(tagetCollider, myCollider,true);
                    }

                }
                break;
        }
    }

    public override void Update()
    {
        base.Update();
        if (m_state != eParticleState.Update)
        {
            return;
        }
        // Movement waits while the object is missing or paused, and stops once the particle is
        // parented to something.
        if (null == m_ParticleObj.GetObj())
        {
            return;
        }
        if (m_bPause)
        {
            return;
        }
        Transform trans = MyTrans;
        if (trans.parent != null)
        {
            return;
        }

        // Once the timer expires, the weapon is reset and the timer released; because
        // m_weaponTrans becomes null, this runs once per aim.
        if (m_weaponTimer != null && m_weaponTrans != null && m_weaponTimer.IsExpired(false))
        {
            ResetWeapon();
            m_weaponTimer.Release();

        }

        // After the particle has been turned to face down, the tilt and distance checks are
        // skipped for the rest of the flight.
        if (trans.forward != -Vector3.up)
        {
            
            if (m_VAngle != 0 || m_HAngle != 0)
            {
                float hAngle = m_VAngle;
                float vAngle = m_HAngle;
                // The rotation is rebuilt from m_direction every frame, so the tilt never
                // accumulates. For example, m_VAngle 10 and m_HAngle 70 give Euler(-10, -60, 0)
                // because of the ±60 clamp. The tilt changes only the facing, not the path.
                trans.rotation = Quaternion.LookRotation(m_direction) * Quaternion.Euler(Mathf.Clamp(-hAngle, -60.0f, 60.0f), Mathf.Clamp(-vAngle, -60.0f, 60.0f), 0.0f);
            }

            if (m_srcTrans != null)
            {
                // Distance is measured from the source's current position, so a moving source
                // changes when the limit is reached. With a maximum of 15, the first frame at 15
                // or more triggers removal or the downward turn.
                float dis = Vector3.Distance(m_srcTrans.position, trans.position);
                if (dis >= m_maxDistance)
                {
                    if (ParticleType != eParticleType.NonChase_Explosion)//平面爆炸不限制飞行范围
                    {
                        Remove();
                    }
                    else
                    {
                        // Facing down does not change the path, because the position step below
                        // still uses m_direction.
                        trans.forward = -Vector3.up;
                    }
                }
            }


        }

        // Movement uses the fixed load-time direction rather than the current forward, so the path
        // stays a straight line whatever the orientation.
        trans.position += m_direction * TrueSpeed * Time.deltaTime;
    }
}
