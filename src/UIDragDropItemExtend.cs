/*
 * NGUI drag-and-drop item that reports to the project's buttons and checkboxes: a press records
 * pressValue; the first drag while pressed (a mostly vertical one when the restriction is
 * Vertical) makes a clone of prefab (when set) and calls DragDropStartCallBack, every drag calls
 * DragDropMoveCallBack with the delta, and the release calls DragDropReleaseCallBack with the
 * object under the pointer, then drops the clone.
 */
using UnityEngine;

public class UIDragDropItemExtend : UIDragDropItem
{
    public delegate void DragDropStart(GameObject clone);
    public delegate void DragDropMove(Vector3 delta, GameObject clone);
    public delegate void DragDropRelease(GameObject surface, GameObject clone);

    public GameObject prefab;
    public bool pressValue = false;

    public DragDropStart DragDropStartCallBack;
    public DragDropMove DragDropMoveCallBack;
    public DragDropRelease DragDropReleaseCallBack;

    private bool m_dragging = false;
    private GameObject m_clone;

    void OnPress(bool pressed)
    {
        pressValue = pressed;
        if (!pressed && m_dragging)
        {
            m_dragging = false;
            if (DragDropReleaseCallBack != null)
            {
                DragDropReleaseCallBack(UICamera.hoveredObject, m_clone);
            }
            if (m_clone != null)
            {
                Destroy(m_clone);
                m_clone = null;
            }
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!pressValue)
        {
            return;
        }

        if (!m_dragging)
        {
            if (restriction == Restriction.Vertical && Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
            {
                return;
            }
            m_dragging = true;
            if (prefab != null)
            {
                m_clone = NGUITools.AddChild(transform.parent != null ? transform.parent.gameObject : gameObject, prefab);
                m_clone.transform.localPosition = transform.localPosition;
            }
            if (DragDropStartCallBack != null)
            {
                DragDropStartCallBack(m_clone);
            }
        }

        Vector3 move = new Vector3(delta.x, delta.y, 0f);

        if (m_clone != null)
        {
            m_clone.transform.localPosition += move;
        }
        if (DragDropMoveCallBack != null)
        {
            DragDropMoveCallBack(move, m_clone);
        }
    }
}
