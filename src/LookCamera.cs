/*
 * Keeps an effect turned towards the main camera (the relic's effects get it set on load).
 */
using UnityEngine;

public class LookCamera : MonoBehaviour
{
    public GameObject targetCameraObj;

    void LateUpdate()
    {
        if (targetCameraObj != null)
        {
            transform.LookAt(targetCameraObj.transform.position);
        }
    }
}
