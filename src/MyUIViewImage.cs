/*
 * Camera component that places its viewport from two screen-pixel corners every LateUpdate and, in
 * OnRenderImage, copies the rendered image into a new Texture2D for Callback. Each capture
 * disables the camera, so Render must be called before the next one.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class MyUIViewImage : MonoBehaviour 
{
    private Camera mCam;
    public RenderImageCallback Callback = null;
    bool m_bRender = false;

    public Vector3 topLeft;
    public Vector3 bottomRight;
    public float fullSize = 1f;

    void Start()
    {
        mCam = GetComponent<Camera>();
        m_bRender = false;
    }

    public void Render()
    {
        GetComponent<Camera>().enabled = true;
    }

    void LateUpdate()
    {
        // Corners are screen pixels with y counted upward. Example: on a 1280 by 720 screen,
        // topLeft (100, 600) and bottomRight (500, 200) give rect (0.078, 0.278, 0.3125, 0.556),
        // and orthographic size fullSize times 0.556.
        Rect rect = new Rect((topLeft.x / Screen.width), (bottomRight.y / Screen.height),
            ((bottomRight.x - topLeft.x) / Screen.width), ((topLeft.y - bottomRight.y) / Screen.height));
        float targetOrthSize = fullSize * rect.height;
    
        if(rect != mCam.rect)
        {
            mCam.rect = rect;
        }
        if (mCam.orthographicSize != targetOrthSize)
        {
            mCam.orthographicSize = targetOrthSize;
        }
        m_bRender = true;
    }

    //截图
    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (!m_bRender)
        {
            return;
        }
        GetComponent<Camera>().enabled = false;
        if (Callback != null)
        {
            // 从RenderTexture对象获取图像
            Texture2D image = new Texture2D(src.width, src.height, TextureFormat.ARGB32, false);

            RenderTexture.active = src;
            image.ReadPixels(new Rect(0, 0, src.width, src.height), 0, 0);
            image.Apply();
            Callback(image);
        }
    }
}
