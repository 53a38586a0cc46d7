/*
 * Sits on a UI effect that draws a growing line. Reset starts the line over from its first
 * point; it then grows to full length over half a second. Nothing is drawn headless: only the
 * length reached is kept.
 */
using UnityEngine;

public class LineMesh : MonoBehaviour
{
    private const float GROW_TIME = 0.5f;

    private float m_length = 0f;

    public void Reset()
    {
        m_length = 0f;
    }

    void Update()
    {
        if (m_length < 1f)
        {
            m_length = Mathf.Min(1f, m_length + Time.deltaTime / GROW_TIME);
        }
    }
}
