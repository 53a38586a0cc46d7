/*
 * One camera effect, kept as state: Init takes its table row, the camera and the end callback;
 * each CCamera update runs Enter once, then UpdateMovement until the row's time has passed or the
 * effect sets CAMERA_STATE_LEAVE; then Leave runs and the callback is called with the effect's
 * arguments. Effects draw nothing: they set the camera's transform and field of view.
 */
using UnityEngine;

public class CCameraBase
{
    protected eCAMERATYPE m_CameraType = eCAMERATYPE.CAMERA_TYPE_SPECIAL_DESRIBE;
    protected bool m_bSpecialEffect = true;
    protected bool m_ignoreTimeScale;
    protected CameraContent m_pCameraInfo;
    protected GameObject m_cameraObj;
    protected RegisterEvent m_callback;
    protected object[] m_args;
    protected eCameraState m_state = eCameraState.CAMERA_STATE_ENTER;
    protected float m_fTime;
    protected bool m_bForward = true;

    public eCAMERATYPE CameraType
    {
        get { return m_CameraType; }
    }

    public virtual void Init(CameraContent pInfo, GameObject cameraObj, RegisterEvent callback, params object[] args)
    {
        m_pCameraInfo = pInfo;
        m_cameraObj = cameraObj;
        m_callback = callback;
        m_args = args;
        m_fTime = 0f;
        m_state = eCameraState.CAMERA_STATE_ENTER;
    }

    public void SetState(eCameraState state)
    {
        m_state = state;
    }

    public eCameraState GetState()
    {
        return m_state;
    }

    /// <summary>Whether the effect is running (not paused and not over).</summary>
    public bool IsForward()
    {
        return m_bForward && m_state != eCameraState.CAMERA_STATE_LEAVE;
    }

    public void Pause(bool bPause)
    {
        m_bForward = !bPause;
    }

    /// <summary>One frame; true once the effect has left.</summary>
    public bool Update()
    {
        if (m_state == eCameraState.CAMERA_STATE_ENTER)
        {
            m_state = eCameraState.CAMERA_STATE_UPDATE;
            Enter();
        }
        if (m_state == eCameraState.CAMERA_STATE_UPDATE && m_bForward)
        {
            m_fTime += m_ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            UpdateMovement();
            float limit = GetLastTime();
            if (limit >= 0f && m_fTime >= limit && m_state == eCameraState.CAMERA_STATE_UPDATE)
            {
                m_state = eCameraState.CAMERA_STATE_LEAVE;
            }
        }
        if (m_state == eCameraState.CAMERA_STATE_LEAVE)
        {
            Leave();
            return true;
        }
        return false;
    }

    /// <summary>Seconds the effect lasts; below 0 it lasts until replaced.</summary>
    protected virtual float GetLastTime()
    {
        return m_pCameraInfo == null ? 0f : m_pCameraInfo.Time;
    }

    protected virtual void Enter()
    {
    }

    protected virtual void UpdateMovement()
    {
    }

    protected virtual void Leave()
    {
        RegisterEvent callback = m_callback;
        m_callback = null;
        if (callback != null)
        {
            callback(m_args);
        }
    }
}
