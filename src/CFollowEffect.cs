/*
 * The follow camera: it keeps the camera behind the target (args: GameObject target,
 * eCAMERAFOLLOW, bool, bool) at a distance, height and angle, looking at a point above it.
 * DIRECT places the camera at once each frame; SMOOTH closes the gap over offsetTime seconds.
 * It lasts until another follow effect replaces it or the scene is left.
 */
using UnityEngine;

public class CFollowEffect : CCameraBase
{
    private Transform m_target;
    private eCAMERAFOLLOW m_followType = eCAMERAFOLLOW.DIRECT;
    private float m_offsetTime = 0.3f;
    private float m_degree = 45f;
    private float m_distance = 12f;
    private float m_height = 10f;
    private float m_lookatY = 1f;
    private float m_lookatX = 0f;

    public CFollowEffect()
    {
        m_CameraType = eCAMERATYPE.CAMERA_TYPE_FOLLOW;
        m_bSpecialEffect = false;
    }

    public Transform Target
    {
        get { return m_target; }
    }

    public override void Init(CameraContent pInfo, GameObject cameraObj, RegisterEvent callback, params object[] args)
    {
        base.Init(pInfo, cameraObj, callback, args);
        if (args != null && args.Length > 0 && args[0] is GameObject)
        {
            m_target = ((GameObject)args[0]).transform;
        }
        if (args != null && args.Length > 1 && args[1] is eCAMERAFOLLOW)
        {
            m_followType = (eCAMERAFOLLOW)args[1];
        }
        if (pInfo != null && pInfo.ExtraArgToSingleList != null && pInfo.ExtraArgToSingleList.Count >= 4)
        {
            m_degree = MyConvert_Convert.ToSingle(pInfo.ExtraArgToSingleList[0]);
            m_distance = MyConvert_Convert.ToSingle(pInfo.ExtraArgToSingleList[1]);
            m_height = MyConvert_Convert.ToSingle(pInfo.ExtraArgToSingleList[2]);
            m_lookatY = MyConvert_Convert.ToSingle(pInfo.ExtraArgToSingleList[3]);
        }
    }

    public void ChangeArg(float offsetTime, float degree, float distanceOffset, float height, float lookatY, float lookatX)
    {
        m_offsetTime = offsetTime;
        m_degree = degree;
        m_distance += distanceOffset;
        m_height = height;
        m_lookatY = lookatY;
        m_lookatX = lookatX;
        m_followType = eCAMERAFOLLOW.SMOOTH;
    }

    protected override float GetLastTime()
    {
        return -1f;
    }

    protected override void UpdateMovement()
    {
        if (m_target == null || m_cameraObj == null)
        {
            return;
        }
        float rad = m_degree * Mathf.Deg2Rad;
        Vector3 lookAt = m_target.position + new Vector3(m_lookatX, m_lookatY, 0f);
        Vector3 want = m_target.position + new Vector3(-Mathf.Sin(rad) * m_distance, m_height, -Mathf.Cos(rad) * m_distance);
        Transform cam = m_cameraObj.transform;
        if (m_followType == eCAMERAFOLLOW.SMOOTH && m_offsetTime > 0f)
        {
            cam.position = Vector3.Lerp(cam.position, want, Mathf.Clamp01(Time.deltaTime / m_offsetTime));
        }
        else
        {
            cam.position = want;
        }
        cam.LookAt(lookAt);
    }
}
