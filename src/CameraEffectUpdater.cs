/*
 * Sits on the main camera and runs CCamera's effects once a frame, after the actors have moved.
 */
using UnityEngine;

public class CameraEffectUpdater : MonoBehaviour
{
    void LateUpdate()
    {
        SingletonObject<CCamera>.GetInst().Update();
    }
}
