/*
 * Sits on the "hook" bone of a hook effect. Init (each time the effect is shown) puts the hook
 * back at the bone's rest place, so it flies out again from there.
 */
using UnityEngine;

public class CHook : MonoBehaviour
{
    private bool m_bRestSet = false;
    private Vector3 m_restPosition;
    private Quaternion m_restRotation;

    public void Init()
    {
        if (!m_bRestSet)
        {
            m_restPosition = transform.localPosition;
            m_restRotation = transform.localRotation;
            m_bRestSet = true;
        }
        transform.localPosition = m_restPosition;
        transform.localRotation = m_restRotation;
    }
}
