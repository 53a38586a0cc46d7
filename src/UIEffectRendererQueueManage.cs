/*
 * Sits on a part of a UI effect and keeps the render queue that part draws in; windows raise it
 * to bring the effect above their widgets.
 */
using UnityEngine;

public class UIEffectRendererQueueManage : MonoBehaviour
{
    public int RendererQueue = 3000;
}
