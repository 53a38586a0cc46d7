/*
 * Lets a drag on this UI node move a map (dragTrans) by the drag, keeping the map's local
 * position inside rect.
 */
using UnityEngine;

public class EasyDragCamera : MonoBehaviour
{
    public Transform dragTrans;
    public Rect rect;

    void OnDrag(Vector2 delta)
    {
        if (dragTrans == null)
        {
            return;
        }
        Vector3 pos = dragTrans.localPosition;
        pos.x = Mathf.Clamp(pos.x + delta.x, rect.xMin, rect.xMax);
        pos.y = Mathf.Clamp(pos.y + delta.y, rect.yMin, rect.yMax);
        dragTrans.localPosition = pos;
    }
}
