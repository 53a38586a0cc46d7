/*
 * Plain data holder grouping one UI camera's components, root object, depth index and layer.
 */
using UnityEngine;

public  class CUICameraAtr
{
    public int m_depthIndex;//UILayerDepth
    public UICamera m_uiCamera;
    public Camera m_camera;
    public AnchorCamera m_anchorCamera;
    public GameObject root;
    public int layer;
}
