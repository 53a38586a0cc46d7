/*
 * Places a particle at a fixed position and heading, or at a source transform, and keeps buff and
 * weather effects following that source. The first constructor takes an explicit position and
 * heading. The second binds a source through SetSrcTrans, which accepts only buff and weather
 * sorts; any other sort keeps the zero position and zero heading. LoadParticleCompleted applies
 * the position, the OffsetAngel rotation and the offset once. Update then re-applies the source
 * position every frame.
 */
using UnityEngine;

public class CGroundParticle : CParticle
{
    Vector3 m_position = new Vector3();
    Vector3 m_toward = new Vector3();
    Transform m_srcTrans = null;

    public CGroundParticle(uint uiParticleIndex, uint uiParticleType, Vector3 position, Vector3 toward, bool bIgnorePause)
        : base(uiParticleIndex, uiParticleType, bIgnorePause)
    {
        m_position = position;
        m_toward = toward;
    }
    public CGroundParticle(uint uiParticleIndex, uint uiParticleType, Transform srcTrans, bool bIgnorePause)
        : base(uiParticleIndex, uiParticleType, bIgnorePause)
    {
        SetSrcTrans(srcTrans); 

    }
    public void SetSrcTrans(Transform srcTrans)
    {
        // For any sort other than buff or weather, m_srcTrans stays null, so Update never follows
        // a source.
        if (m_pParticleInfo.Sort != (int)eSkillEffSort.buff && m_pParticleInfo.Sort != (int)eSkillEffSort.weather)
            return;
        {
            // The effect binds to the source's BP_Buff bone when one exists and falls back to the
            // source transform itself.
            Transform bindTrans = Common.GetBone(srcTrans, "BP_Buff");
            if (null == bindTrans)
                bindTrans = srcTrans;

            m_srcTrans = bindTrans;
            m_position = m_srcTrans.position;
            m_toward = m_srcTrans.forward;
        }
    }
    protected override void LoadParticleCompleted(GameObject o, params object[] args)
    {
        base.LoadParticleCompleted(o, args);
        // A failed load or missing config removes the particle instead of leaving an unplaced
        // object.
        if (null == o)
        {
            Remove();
            return;
        }
        if (null == MyTrans || null == m_pParticleInfo)
        {
            Remove();
            return;
        }

        SetParticleSimulationSpace(false);

        MyTrans.position = m_position;
      
        // A zero heading skips rotation, so the object keeps whatever rotation it loaded with.
        // Otherwise the heading is turned about world up by OffsetAngel degrees.
        if (m_toward != Vector3.zero)
        {
            MyTrans.forward = Quaternion.Euler(Vector3.up * m_pParticleInfo.OffsetAngel) * m_toward;
        }

        // Uses the same local offset convention as flying particles: x forward, y up, z left.
        MyTrans.position += MyTrans.forward * m_offsetPos.x + MyTrans.up * m_offsetPos.y + MyTrans.right * -1.0f * m_offsetPos.z;

        SetParticleSimulationSpace(true);

        SetActive(o);
    }
    public override void Update()
    {
        base.Update();
        if (m_state != eParticleState.Update)
            return;
        if (null == m_srcTrans || null == MyTrans)
            return;

        if (m_pParticleInfo.Sort == (int)eSkillEffSort.buff)
        {
            // Buff effects copy the source position only while the source is active in the
            // hierarchy; otherwise they stay where they were last placed.
            if (m_srcTrans.gameObject.activeInHierarchy)
                MyTrans.position = m_srcTrans.position;
        }
        else if (m_pParticleInfo.Sort == (int)eSkillEffSort.weather)
        {
            if(m_srcTrans.gameObject.activeInHierarchy)
                MyTrans.position = Common.GroundPosition(m_srcTrans.position+Vector3.up*10,10)+Vector3.up*0.2f;
        }
    }
}
