/*
 * Lets a drag on this UI node turn the relic model (target) about its vertical axis; time seconds
 * after the last drag the model turns back to initRotation.
 */
using UnityEngine;

public class RelicsSpinWithMouse : MonoBehaviour
{
    public Transform target;
    public Vector3 initRotation;
    public float time = 5f;

    private float m_lastDragTime = -1f;

    void OnDrag(Vector2 delta)
    {
        if (target == null)
        {
            return;
        }
        target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x, 0f) * target.localRotation;
        m_lastDragTime = Time.time;
    }

    void Update()
    {
        if (target == null || m_lastDragTime < 0f)
        {
            return;
        }
        if (Time.time - m_lastDragTime >= time)
        {
            target.eulerAngles = initRotation;
            m_lastDragTime = -1f;
        }
    }
}
