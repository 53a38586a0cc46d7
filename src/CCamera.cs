/*
 * The main camera and its effects (SingletonObject). The scene's camera comes in through
 * EnterScene; when a scene brings none, GetCameraObj makes one. SetCameraEffect starts the effect
 * of a camera row (a follow camera, a timed effect, a field-of-view stretch) and calls its end
 * callback when it is over; a lock keeps effects of other owners out until Unlock. The camera
 * object carries a CameraEffectUpdater that runs the effects each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class CCamera : SingletonObject<CCamera>
{
    private GameObject m_cameraObj;
    private Camera m_camera;
    private uint m_sceneCameraID;
    private List<CCameraBase> m_effectList = new List<CCameraBase>();
    private object m_lockKey;
    private bool m_bLock;
    private bool m_bPauseAllNpc;

    public bool IsLock
    {
        get { return m_bLock; }
    }

    public bool PauseAllNpc
    {
        get { return m_bPauseAllNpc; }
        set { m_bPauseAllNpc = value; }
    }

    public void Lock(object lockKey)
    {
        m_bLock = true;
        m_lockKey = lockKey;
    }

    public void Unlock()
    {
        m_bLock = false;
        m_lockKey = null;
    }

    public GameObject GetCameraObj()
    {
        if (m_cameraObj == null)
        {
            GameObject o = new GameObject("Main Camera");
            Object.DontDestroyOnLoad(o);
            SetCameraObj(o);
        }
        return m_cameraObj;
    }

    public Camera GetCamera()
    {
        GetCameraObj();
        return m_camera;
    }

    /// <summary>The scene's camera becomes the main camera.</summary>
    public void EnterScene(GameObject cam, uint cameraId)
    {
        if (m_cameraObj != null && m_cameraObj != cam)
        {
            Object.Destroy(m_cameraObj);
        }
        m_sceneCameraID = cameraId;
        SetCameraObj(cam);
    }

    public void LeaveScene()
    {
        m_effectList.Clear();
        Unlock();
        m_bPauseAllNpc = false;
    }

    private void SetCameraObj(GameObject o)
    {
        m_cameraObj = o;
        m_camera = o.GetComponent<Camera>();
        if (m_camera == null)
        {
            m_camera = o.AddComponent<Camera>();
        }
        if (o.GetComponent<CameraEffectUpdater>() == null)
        {
            o.AddComponent<CameraEffectUpdater>();
        }
    }

    public void SetCameraEffect(uint cameraId, object lockKey, RegisterEvent onEnd, params object[] args)
    {
        if (m_bLock && lockKey != m_lockKey)
        {
            return;
        }
        CameraContent info = HolderManager.m_CameraHolder.GetStaticInfo((int)cameraId);
        CCameraBase effect = CreateEffect(info, args);
        // One effect of a type at a time: the new one replaces the old.
        for (int i = m_effectList.Count - 1; i >= 0; i--)
        {
            if (m_effectList[i].CameraType == effect.CameraType)
            {
                m_effectList.RemoveAt(i);
            }
        }
        m_effectList.Add(effect);
        effect.Init(info, GetCameraObj(), onEnd, args);
    }

    private CCameraBase CreateEffect(CameraContent info, object[] args)
    {
        eCAMERATYPE type;
        if (info != null)
        {
            type = (eCAMERATYPE)info.Type;
        }
        else if (args != null && args.Length > 1 && args[0] is GameObject && args[1] is eCAMERAFOLLOW)
        {
            type = eCAMERATYPE.CAMERA_TYPE_FOLLOW;
        }
        else
        {
            type = eCAMERATYPE.CAMERA_TYPE_SPECIAL_DESRIBE;
        }
        switch (type)
        {
            case eCAMERATYPE.CAMERA_TYPE_FOLLOW:
                return new CFollowEffect();
            case eCAMERATYPE.CAMERA_TYPE_DRAG_BACK:
                return new CDrakEffect();
        }
        return new CCameraBase();
    }

    public CCameraBase GetExistEffect(eCAMERATYPE type)
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            if (m_effectList[i].CameraType == type)
            {
                return m_effectList[i];
            }
        }
        return null;
    }

    /// <summary>Pauses every effect but those of the type.</summary>
    public void PauseOtherCameraEffect(eCAMERATYPE type, object lockKey)
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            if (m_effectList[i].CameraType != type)
            {
                m_effectList[i].Pause(true);
            }
        }
    }

    public void ForcePauseCameraEffect(eCAMERATYPE type, object lockKey)
    {
        for (int i = 0; i < m_effectList.Count; i++)
        {
            if (m_effectList[i].CameraType == type)
            {
                m_effectList[i].Pause(true);
            }
        }
    }

    /// <summary>One frame of every effect; ended effects are dropped after their callback.</summary>
    public void Update()
    {
        List<CCameraBase> list = new List<CCameraBase>(m_effectList);
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].Update())
            {
                m_effectList.Remove(list[i]);
            }
        }
    }
}
