/*
 * Sits on a UI effect and keeps the widget depth it must draw at (just above the element it
 * decorates), so the effect sorts among the panel's widgets.
 */
using UnityEngine;

public class UIParticleRenderQuquq : MonoBehaviour
{
    private int m_depth = 0;

    public int Depth
    {
        get { return m_depth; }
        set { m_depth = value; }
    }
}
