/*
 * Spins a target around its local vertical axis while the left mouse button is held, but only if
 * the press began over a collider on layer 11 seen through mCamera.
 */
using UnityEngine;

public class MuoseSpin : MonoBehaviour 
{
    public Camera mCamera;
    public Transform target;
	// Use this for initialization
    Vector2 startPos;
    Vector2 lastPos;
    bool bRotate;
    public float speed = 1;

    private Vector2 scale = Vector2.one;
	void Start () {
        if (target == null)
            target = transform;
        startPos = Input.mousePosition;
        lastPos = startPos;
        bRotate = false;
	}

    void OnEnable()
    {
        bRotate = false;
    }
	
	// Update is called once per frame
	void Update () {

        if (mCamera == null)
            return;
        if (bRotate)
        {
            // The scale grows with frame time: at 0.016 s it is 0.036, so a 100-pixel horizontal
            // drag in one frame turns the target by -1.8 degrees times speed.
            scale.x = (Time.deltaTime + 0.02f);
            scale.y = (Time.deltaTime + 0.02f);

            Vector2 pos = Input.mousePosition;
            Vector2 add = pos - lastPos;
            add = Vector2.Scale(add, scale);
            target.localRotation = Quaternion.Euler(0, -0.5f * add.x * speed, 0) * target.localRotation;
            lastPos = pos;
        }
        // lastPos is reset every frame, so each rotation uses only that frame's mouse movement.
        startPos = Input.mousePosition;
        lastPos = startPos;
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            RaycastHit hit;
            Ray ray = mCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 1000, 1 << 11))
            {
                bRotate = true;
            }
        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            bRotate = false;
        }
	}
    
}
