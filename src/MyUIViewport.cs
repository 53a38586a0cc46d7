/*
 * Camera component that, every LateUpdate, sets its normalised viewport rect from two screen-pixel
 * corners and sets its orthographic size to fullSize times the rect height; Render re-enables the
 * camera.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class MyUIViewport : MonoBehaviour
{
	private Camera mCam;
	
	public Vector3 topLeft;
	public Vector3 bottomRight;
	public float fullSize = 1f;
	
	// Use this for initialization
	void Start ()
	{
		mCam = GetComponent<Camera>();
	}
	
    public void Render()
    {
        GetComponent<Camera>().enabled = true;
    }


	void LateUpdate() 
	{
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
	}
}
