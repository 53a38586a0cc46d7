/*
 * A model shown inside a UI texture: Init builds a stage far from the scene with its own camera,
 * the subclass loads the model onto it (avatarObj) through a CObject, and loadComplete is called
 * once the model is in place. SetUITexture names the UI texture the camera renders into; the
 * stage's camera is GetCamera / CameraTrans, its depth Depth. Release removes model and stage.
 */
using UnityEngine;

public class BaseRenderAvatar
{
    public delegate void AllLoadCompleteDelegate();

    private static int s_stageCount;

    public AllLoadCompleteDelegate loadComplete;
    public GameObject avatarObj;
    public bool bSpinMouse;

    protected bool m_bRenderTexture;
    protected bool m_bShadow;
    protected GameObject m_stageObj;
    protected Camera m_camera;
    protected CUITexture m_uiTexture;
    protected CObject m_pObject;

    public BaseRenderAvatar(bool bRenderTexture = true, bool bShadow = false)
    {
        m_bRenderTexture = bRenderTexture;
        m_bShadow = bShadow;
    }

    /// <summary>Builds the stage and its camera (once).</summary>
    public void Init()
    {
        if (m_stageObj != null)
        {
            return;
        }
        s_stageCount++;
        m_stageObj = new GameObject("RenderAvatar" + s_stageCount);
        m_stageObj.transform.position = new Vector3(10000f + 100f * s_stageCount, 10000f, 0f);
        GameObject camObj = new GameObject("Camera");
        camObj.transform.parent = m_stageObj.transform;
        camObj.transform.localPosition = Vector3.zero;
        m_camera = camObj.AddComponent<Camera>();
        m_camera.clearFlags = CameraClearFlags.SolidColor;
        m_camera.backgroundColor = new Color(0f, 0f, 0f, 0f);
    }

    public Camera GetCamera
    {
        get
        {
            Init();
            return m_camera;
        }
    }

    public Transform CameraTrans
    {
        get { return GetCamera.transform; }
    }

    public int Depth
    {
        get { return (int)GetCamera.depth; }
        set { GetCamera.depth = value; }
    }

    /// <summary>The UI texture that shows what the stage's camera sees.</summary>
    public CUITexture SetUITexture
    {
        set
        {
            m_uiTexture = value;
            if (m_uiTexture != null && m_bRenderTexture)
            {
                RenderTexture rt = new RenderTexture(512, 512, 24, RenderTextureFormat.ARGB32);
                GetCamera.targetTexture = rt;
                m_uiTexture.MyTexture.mainTexture = rt;
            }
        }
    }

    public void SetAspect(float aspect)
    {
        GetCamera.aspect = aspect;
    }

    /// <summary>Moves the stage (camera and model) in the world.</summary>
    public void SetPosition(Vector3 position)
    {
        Init();
        m_stageObj.transform.position = position;
    }

    /// <summary>Loads a model onto the stage, under its camera once Init has built it (else in the
    /// world, where the caller places it), and calls OnModelLoaded.</summary>
    protected void LoadModel(string path, eObjectType type)
    {
        if (m_pObject != null)
        {
            m_pObject.DestroyGameObject(eObjectDestroyType.Memory);
        }
        avatarObj = null;
        m_pObject = new CObject(path);
        m_pObject.ObjectType = type;
        if (m_stageObj != null)
        {
            m_pObject.Layer = DEFINE.NGUI3D_LAYER;
        }
        m_pObject.CallBack = LoadModelCompleted;
        m_pObject.LoadObject();
    }

    private void LoadModelCompleted(GameObject o, params object[] args)
    {
        if (o == null)
        {
            return;
        }
        avatarObj = o;
        if (m_stageObj != null)
        {
            o.transform.parent = m_camera.transform;
            o.transform.localPosition = new Vector3(0f, -1f, 5f);
            o.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
        }
        OnModelLoaded(o);
        if (loadComplete != null)
        {
            loadComplete();
        }
    }

    protected virtual void OnModelLoaded(GameObject o)
    {
    }

    public virtual void Release(eObjectDestroyType type = eObjectDestroyType.Memory)
    {
        if (m_pObject != null)
        {
            m_pObject.DestroyGameObject(type);
            m_pObject = null;
        }
        avatarObj = null;
        if (m_uiTexture != null && m_uiTexture.MyTexture != null)
        {
            m_uiTexture.MyTexture.mainTexture = null;
        }
        if (m_stageObj != null)
        {
            if (m_camera.targetTexture != null)
            {
                m_camera.targetTexture.Release();
                Object.Destroy(m_camera.targetTexture);
            }
            Object.Destroy(m_stageObj);
            m_stageObj = null;
            m_camera = null;
        }
    }
}
