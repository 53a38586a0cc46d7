/*
 * Camera effect that widens the camera's field of view from its current value up to a configured
 * maximum. Init reads the camera and three extra arguments, Enter saves the current angle and
 * pauses a forward drag effect, and each update adds to the angle until it reaches the maximum and
 * the effect leaves.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDrakEffect : CCameraBase
{
    private float m_stretchTimes = -1;    //拉伸時間
    private eCameraStretch m_camStretch;
    private float m_min = -1;
    private float m_max = -1;
    private List<string> m_list = new List<string>();
    private Camera m_camera = null;   //主相機
    private float m_fieldOfView;      //拉伸後的相機角度

    public CDrakEffect()
    {
        m_CameraType = eCAMERATYPE.CAMERA_TYPE_DRAG_BACK;
        m_camStretch = eCameraStretch.NONE;
        m_bSpecialEffect = false;

        m_ignoreTimeScale = true;
    }

    public override void Init(CameraContent pInfo, GameObject cameraObj, RegisterEvent callback, params object[] args)
    {
        base.Init(pInfo, cameraObj, callback, args);

        if (cameraObj == null)
        {
            SetState(eCameraState.CAMERA_STATE_LEAVE);
            return;
        }
        m_camera = cameraObj.GetComponent<Camera>();

        // The extra argument list must hold at least three entries: stretch time, minimum and
        // maximum.
        m_list = m_pCameraInfo.ExtraArgToSingleList;
        m_stretchTimes = MyConvert_Convert.ToSingle(m_list[0]);
        m_min = MyConvert_Convert.ToSingle(m_list[1]);
        m_max = MyConvert_Convert.ToSingle(m_list[2]);
    }

    protected override void UpdateMovement()
    {
        // Stays idle until Enter has switched the stretch state to BACK.
        if (m_camStretch != eCameraStretch.NONE)
        {
            ChangeFildOfView();
        }
    }

    protected override void Enter()
    {
        // The guard keeps a repeated Enter from saving the angle again or pausing the drag effect
        // twice.
        if (m_camStretch == eCameraStretch.NONE)
        {
            base.Enter();

            m_fieldOfView = m_camera.fieldOfView;       //將該相機Fov存下來

            m_camStretch = eCameraStretch.BACK;

            CCameraBase existCameraEffect = SingletonObject<CCamera>.GetInst().GetExistEffect(eCAMERATYPE.CAMERA_TYPE_DRAG);
            if (existCameraEffect != null && existCameraEffect.IsForward())
            {
                SingletonObject<CCamera>.GetInst().ForcePauseCameraEffect(eCAMERATYPE.CAMERA_TYPE_DRAG, null);
            }
        }
    }

    protected override void Leave()
    {
        m_camStretch = eCameraStretch.NONE;

        if (null != m_camera)
        {
            // Leaving always sets the maximum, even when the effect stops early.
            m_camera.fieldOfView = m_max;
        }
        else
        {
            MyLog.LogError("CDrakEffect Leave Camera is null");
        }

        base.Leave();
    }

    private void ChangeFildOfView()
    {
        if (null == m_camera)
        {
            MyLog.LogError("CDrakEffect ChangeFildOfView Camera is null");
            SetState(eCameraState.CAMERA_STATE_LEAVE);
            return;
        }

        // The rate is based on (max - min) / stretchTimes, for example (60 - 30) / 2 = 15, passed
        // through Timer.GetTimeForDateTime and scaled by frame time. Growth starts from the saved
        // angle, not from the minimum.
        m_fieldOfView += UnityEngine.Time.deltaTime * Timer.GetTimeForDateTime((m_max - m_min) / m_stretchTimes);
        // Clamping stops any overshoot, so the check below can end the effect.
        m_fieldOfView = Mathf.Min(m_max, m_fieldOfView);

        m_camera.fieldOfView = m_fieldOfView;

        if (m_camera.fieldOfView >= m_max)
        {
            SetState(eCameraState.CAMERA_STATE_LEAVE);
        }
    }
}
