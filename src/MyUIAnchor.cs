/*
 * Marks an anchor node under a UI camera: the side of the screen (anchor, from the panel table's
 * AnchorDot) the panels under it belong to, and the AnchorCamera that measures the screen.
 */
using UnityEngine;

public class MyUIAnchor : MonoBehaviour
{
    public enum Anchor
    {
        Full,
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight
    }

    public Anchor anchor = Anchor.Full;

    private AnchorCamera m_anchorCamera;

    public AnchorCamera MyAnchorCamera
    {
        get { return m_anchorCamera; }
        set { m_anchorCamera = value; }
    }
}
