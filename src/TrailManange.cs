/*
 * Sits on a flying effect's trail. A trail whose StartOption is EStartWith starts with the effect
 * (StartTrail); the others are started by the effect later. FadeOut ends the trail when the
 * effect stops.
 */
using UnityEngine;

public class TrailManange : MonoBehaviour
{
    public enum eStartOption
    {
        EStartWith,
        EStartByCall,
    }

    public eStartOption StartOption = eStartOption.EStartWith;
    private const float FADE_TIME = 0.3f;

    private bool m_bTrailing = false;
    private float m_fadeLeft = 0f;

    public void StartTrail()
    {
        m_bTrailing = true;
        m_fadeLeft = 0f;
    }

    public void FadeOut()
    {
        if (!m_bTrailing)
        {
            return;
        }
        m_fadeLeft = FADE_TIME;
    }

    void Update()
    {
        if (m_bTrailing && m_fadeLeft > 0f)
        {
            m_fadeLeft -= Time.deltaTime;
            if (m_fadeLeft <= 0f)
            {
                m_bTrailing = false;
            }
        }
    }
}
