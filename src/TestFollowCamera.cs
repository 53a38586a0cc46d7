/*
 * Pushes inspector-tuned follow settings to the camera's follow effect every frame.
 */
using UnityEngine;
public class TestFollowCamera : MonoBehaviour
{
    public float rotateOffset = 140;
    public float fildOfView = 40;
    public float fy = 10;
    public float fz = 12;
    public float lookYOffset = 1;
    public float speed = 5f;
    private void Start()
    {
    }
    private void Update()
    {
        // If the returned effect is not a CFollowEffect, as yields null and ChangeArg throws.
        CFollowEffect effect = SingletonObject<CCamera>.GetInst().GetExistEffect(eCAMERATYPE.CAMERA_TYPE_FOLLOW) as CFollowEffect;
        effect.ChangeArg(rotateOffset, fildOfView, fy, fz, lookYOffset, speed);
    }
}
