/*
 * Sits on an effect whose animation starts late: the animation stays off for DelayTime seconds
 * after the effect (re)appears, then turns on. Effects scale DelayTime by their play speed and
 * call ResetTime each time they are shown again.
 */
using UnityEngine;

public class AnimationDelay : MonoBehaviour
{
    public float DelayTime = 0f;

    private float m_passTime = 0f;
    private bool m_bStarted = false;

    public void ResetTime()
    {
        m_passTime = 0f;
        m_bStarted = false;
        SetAnimationEnabled(DelayTime <= 0f);
    }

    void Start()
    {
        ResetTime();
    }

    void Update()
    {
        if (m_bStarted)
        {
            return;
        }
        m_passTime += Time.deltaTime;
        if (m_passTime >= DelayTime)
        {
            SetAnimationEnabled(true);
        }
    }

    private void SetAnimationEnabled(bool enabled)
    {
        m_bStarted = enabled;
        Animation ani = GetComponent<Animation>();
        if (ani != null)
        {
            ani.enabled = enabled;
        }
    }
}
