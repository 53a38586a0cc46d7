/*
 * Sits on each 2D UI camera and knows the design size of the UI (suitableUI_width/height).
 * GetFullScreenScale gives the size of the whole screen in world units as this camera sees it,
 * and WorldScaleToLoaclScale turns such a world size into the local units of a transform, so
 * panels can size full-screen backgrounds and hit areas.
 */
using UnityEngine;

public class AnchorCamera : MonoBehaviour
{
    public enum AnchorModel
    {
        FixedSize
    }

    public AnchorModel Model = AnchorModel.FixedSize;
    public float suitableUI_width = 1024f;
    public float suitableUI_height = 768f;
    public bool isNGUIHierarchy = false;

    public Vector3 GetFullScreenScale()
    {
        float aspect = suitableUI_width / suitableUI_height;
        if (Screen.width > 0 && Screen.height > 0)
        {
            aspect = (float)Screen.width / Screen.height;
        }

        Camera cam = GetComponent<Camera>();
        float height = 2f;
        if (cam != null && cam.orthographic)
        {
            height = cam.orthographicSize * 2f;
        }
        return new Vector3(height * aspect, height, 1f);
    }

    public Vector3 WorldScaleToLoaclScale(Transform trans, Vector3 worldScale)
    {
        Vector3 scale = Vector3.one;
        for (Transform t = trans; t != null; t = t.parent)
        {
            scale = Vector3.Scale(scale, t.localScale);
        }
        return new Vector3(
            scale.x != 0f ? worldScale.x / scale.x : worldScale.x,
            scale.y != 0f ? worldScale.y / scale.y : worldScale.y,
            scale.z != 0f ? worldScale.z / scale.z : worldScale.z);
    }
}
