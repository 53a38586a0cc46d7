/*
 * Runs a single projected shadow. A camera added to this object renders layers 11, 12 and 18
 * orthographically into a ProjectorTexture. Each LateUpdate it moves with a followed transform and
 * builds a bias × projection × view matrix, which it pushes to every registered ReceiverEx.
 * Opening creates the camera on first use and recreates the texture; closing frees the texture and
 * restores the receivers' shaders. Start turns shadows on. Matrices reach receivers only after
 * ChangeFollowTransform has supplied a follow target and a camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShadowManagerEx : SingletonBehaviour<ShadowManagerEx> 
{
    /// <summary>
    /// 阴影贴图
    /// </summary>
    private ProjectorTexture m_projectorTexture;

    /// <summary>
    /// 投射矩阵
    /// </summary>
    private Matrix4x4 m_projectorMatrix;

    private Matrix4x4 m_biasMatrix;

    private Matrix4x4 m_viewMatrix;

    private Matrix4x4 m_BPV;

    private Matrix4x4 m_finalMatrix;

    private List<ReceiverEx> m_shadowReceivers;

    /// <summary>
    /// 分辨率等级
    /// </summary>
    private int[] m_shadowResolutions;

    /// <summary>
    /// 投射层
    /// </summary>
    private int m_globalProjectorLayer;

    /// <summary>
    /// 投影朝向
    /// </summary>
    private Vector3 m_globalProjectionDir;

    /// <summary>
    /// 阴影分辨率等级
    /// </summary>
    private int m_globalShadowResolution;

    /// <summary>
    /// 投影相机
    /// </summary>
    private Camera m_projectorCamera;

    /// <summary>
    /// 阴影透明度
    /// </summary>
    private float m_opaque;

    /// <summary>
    /// 阴影是否打开
    /// </summary>
    private bool m_open;

    /// <summary>
    /// 投影追随对象
    /// </summary>
    private Transform m_followTran;

    /// <summary>
    /// 本身的transform
    /// </summary>
    private Transform m_selfTrans;

    #region 局部变量缓存
    private Camera m_renderCamera;

    private Vector3 m_moveToPosDir;
    private Vector3 m_vector;
    #endregion

    /// <summary>
    /// 正交投射尺寸
    /// </summary>
    private float m_orthographicSize;
    
    /// <summary>
    /// 接收者数量
    /// </summary>
    private int m_receiverCount;

    /// <summary>
    /// These shader names are the only ones that receivers swap for "_Shadow" variants.
    /// </summary>
    private List<string> m_replaceShaderNames;

    public ShadowManagerEx()
    {
        m_shadowReceivers = new List<ReceiverEx>();
        // GlobalShadowResolution indexes this array, so it must stay in 0–4. The default of 4
        // selects 2048.
        m_shadowResolutions = new int[] { 128, 256, 512, 1024, 2048 };

        // The projection points down and toward -x at 45 degrees.
        m_globalProjectionDir = new Vector3(-1.0f, -1.0f, 0);
        m_globalShadowResolution = 4;
        m_opaque = 0.5f;

        m_moveToPosDir = Vector3.zero;
        m_vector = Vector3.zero;

        m_orthographicSize = 20.0f;

        List<string> names = new List<string>();
        names.Add("MyMobile/VertexLit/Diffuse");
        names.Add("T4MShaders/ShaderModel2/Diffuse/T4M 2 Textures");
        m_replaceShaderNames = names;
    }

    public Vector3 GlobalProjectionDir
    {
        get
        {
            return m_globalProjectionDir;
        }
        set
        {
            if (m_globalProjectionDir != value)
            {
                m_globalProjectionDir = value;
                OnProjectionDirChange();
            }
        }
    }

    public int GlobalShadowResolution
    {
        get
        {
            return m_globalShadowResolution;
        }
        set
        {
            if (m_globalShadowResolution != value)
            {
                m_globalShadowResolution = value;
                OnShadowResolutionChange();
            }
        }
    }

    public float Opaque
    {
        get
        {
            return m_opaque;
        }
        set 
        {
            // The comparison runs before clamping, so 1.5 is stored as 1. Assigning 1.5 again
            // still notifies the receivers.
            if (m_opaque != value)
            {

                m_opaque = value;
                m_opaque = Mathf.Clamp01(m_opaque);

                OnOpaqueChange();
            }
        }
    }

    public bool Open
    {
        get
        {
            return m_open;
        }
        set
        {
            // There is no change check. Every assignment runs OnOpen or OnClose, and OnOpen
            // recreates the texture.
            m_open = value;
            if (value)
            {
                OnOpen();
            }
            else
            {
                OnClose();
            }
        }
    }

    public List<string> ReplaceShaderNames
    {
        get
        {
            return m_replaceShaderNames;
        }
    }

    void Start()
    {
        gameObject.name = "ShadowManangerEx";
        DontDestroyOnLoad(gameObject);

        Open = true;
    }


    private void Initialize()
    {
        m_selfTrans = gameObject.transform;
        // The culling mask holds layers 11, 12 and 18, so only objects on those layers cast into
        // the shadow texture.
        m_globalProjectorLayer = (1 << 11 | 1 << 12 | 1 << 18);

        if (null == m_projectorCamera)
        {
            m_projectorCamera = gameObject.AddComponent<Camera>();
        }

        m_projectorCamera.clearFlags = CameraClearFlags.SolidColor;
        // Uncovered texels are cleared to white with zero alpha. Only the casters write into the
        // map.
        m_projectorCamera.backgroundColor = new Color32(255, 255, 255, 0);
        m_projectorCamera.cullingMask = m_globalProjectorLayer;
        m_projectorCamera.orthographic = true;
        // An orthographic range from -100 to 100 captures casters on both sides of the projector's
        // position.
        m_projectorCamera.nearClipPlane = -100.0f;
        m_projectorCamera.farClipPlane = 100.0f;
        m_projectorCamera.aspect = 1.0f;
        // The lowest depth makes this camera render before the others, so the shadow map is ready
        // for them.
        m_projectorCamera.depth = float.MinValue;
        m_projectorCamera.orthographicSize = m_orthographicSize;

        CreateProjectorEyeTexture();

        m_biasMatrix = new Matrix4x4();
        // Maps clip-space [-1, 1] to texture-space [0, 1]. For example, x = -1 becomes 0.5 × -1 +
        // 0.5 = 0.
        m_biasMatrix.SetRow(0, new Vector4(0.5f, 0, 0, 0.5f));
        m_biasMatrix.SetRow(1, new Vector4(0, 0.5f, 0, 0.5f));
        m_biasMatrix.SetRow(2, new Vector4(0, 0, 0.5f, 0.5f));
        m_biasMatrix.SetRow(3, new Vector4(0, 0, 0, 1.0f));

        m_projectorMatrix = new Matrix4x4();

        OnProjectionDirChange();
        OnProjectorMatrixChange();
    } 

    void OnDestroy()
    {
        Release();
    }

    public void AddReceiver(ReceiverEx receiver)
    {
        if (!m_shadowReceivers.Contains(receiver))
        {
            m_shadowReceivers.Add(receiver);
            OnChangeReceiverCount();

            if (m_open)
            {
                // Before the first qualifying LateUpdate, m_BPV is still its default zero matrix.
                receiver.ResetTexture(m_projectorTexture.GetTexture());
                receiver.ResetMatrix(m_BPV);
            }
            else
            {
                receiver.Restore();
            }
        }
    }

    public void RemoveReceiver(ReceiverEx receiver)
    {
        if (m_shadowReceivers.Contains(receiver))
        { 
            m_shadowReceivers.Remove(receiver);

            // The cached count must be refreshed after each add or remove, because every loop here
            // uses it instead of the list's Count.
            OnChangeReceiverCount();
        }
    }

    private void OnProjectionDirChange()
    {
        if (null != m_selfTrans)
        {
            // Does nothing until Initialize has set m_selfTrans. m_moveToPosDir is the unit vector
            // pointing back toward the light.
            m_selfTrans.rotation = Quaternion.LookRotation(m_globalProjectionDir);
            m_moveToPosDir = -m_globalProjectionDir.normalized;
        }
    }

    private void OnShadowResolutionChange()
    {
        CreateProjectorEyeTexture();

        OnShadowMapChange();
    }

    private void OnOpaqueChange()
    {
        for (int i = 0; i < m_receiverCount; ++i)
        {
			m_shadowReceivers[i].ResetAlpha(m_opaque);
        }
    }

    private void OnChangeReceiverCount()
    {
        m_receiverCount = m_shadowReceivers.Count;
    }

    private void OnProjectorMatrixChange()
    { 
        // Builds an orthographic projection from the camera settings. With size 20, x = 20 maps to
        // 1. Row 2 has no w term, so z is scaled by 2 / (n - f) = -0.01 with no offset.
        // m_finalMatrix then prepends the bias.
        float n = m_projectorCamera.nearClipPlane;
        float f = m_projectorCamera.farClipPlane;
        float size_x = m_projectorCamera.orthographicSize;
        float size_y = m_projectorCamera.orthographicSize;

        m_projectorMatrix.SetRow(0, new Vector4(1.0f / size_x,	0,				    0,                      0));
        m_projectorMatrix.SetRow(1, new Vector4(0,              1.0f / size_y,      0,                      0));
        m_projectorMatrix.SetRow(2, new Vector4(0,              0,                  2.0f / (n-f)));
        m_projectorMatrix.SetRow(3, new Vector4(0,              0,                  0,                      1));

        m_finalMatrix = m_biasMatrix * m_projectorMatrix;
    }  

    private void OnShadowMapChange()
    {
        for (int i = 0; i < m_receiverCount; ++i)
        {
            m_shadowReceivers[i].ResetTexture(m_projectorTexture.GetTexture());
        }
    }

    private void OnClose()
    {
        // Releases the texture before the receivers revert their shaders, and disables the camera
        // rather than destroying it.
        m_projectorTexture.Release();
        m_projectorTexture = null;
        for (int i = 0; i < m_receiverCount; ++i)
        {
            m_shadowReceivers[i].Restore();
        } 
        if (null != m_projectorCamera)
        {
            m_projectorCamera.targetTexture = null;
            m_projectorCamera.enabled = false;
        }
    }


    private void OnOpen()
    {
        if (null != m_projectorCamera)
        {
            m_projectorCamera.enabled = true;
        }
        else
        {
            // The camera is created and configured only the first time shadows open.
            Initialize();
        }

        CreateProjectorEyeTexture();
        for (int i = 0; i < m_receiverCount; ++i)
        { 
            // Receivers are initialized again because Restore removed their shadow shaders. Their
            // matrices are refreshed on the next LateUpdate.
            m_shadowReceivers[i].Initialize();
            m_shadowReceivers[i].ResetTexture(m_projectorTexture.GetTexture()); 
        } 

        OnProjectionDirChange();
        OnProjectorMatrixChange();
    }

    private void CreateProjectorEyeTexture()
    {
        // The old texture is freed first. The new ProjectorTexture rebinds the camera's target to
        // itself.
        if (null != m_projectorTexture)
            m_projectorTexture.Release();
		m_projectorTexture = new ProjectorTexture(m_projectorCamera, m_shadowResolutions[m_globalShadowResolution]); 
    } 

	/// <summary>
	/// Runs after the Update calls, so the followed transform has already moved this frame. The
	/// step is skipped when shadows are closed, there is no follow target or camera, or there are
	/// no receivers.
	/// </summary>
	void LateUpdate()
	{
        if (!m_open)
            return;

        if (null == m_followTran || null == m_renderCamera)
            return; 

        if (m_receiverCount <= 0)
            return; 

		m_selfTrans.position = m_followTran.position + m_vector;

		// The projector's view matrix is the inverse of its own world transform. Combined with
		// m_finalMatrix, it maps world positions to shadow-texture coordinates.
		m_viewMatrix = m_selfTrans.localToWorldMatrix.inverse;

		m_BPV = m_finalMatrix * m_viewMatrix;
		
		for (int i = 0; i < m_receiverCount; ++i)
		{ 
			m_shadowReceivers[i].ResetMatrix(m_BPV);
		}
	}

    /// <summary>
    /// Drops the receivers and zeroes all matrices. The camera component stays on the object.
    /// </summary>
    public void Release()
    {
        m_selfTrans = null;
        if (null != m_projectorTexture)
            m_projectorTexture.Release();
        m_projectorMatrix = Matrix4x4.zero;
        m_biasMatrix = Matrix4x4.zero;
        m_viewMatrix = Matrix4x4.zero;
        m_BPV = Matrix4x4.zero;
        m_shadowReceivers.Clear();
    }

    public void ChangeFollowTransform(Camera cam, Transform follow, Transform lookTrans,Vector3 vector)
    {
        m_followTran = null;

        // Finds where the ray from lookTrans back toward the light reaches the height of vector.
        // With direction (-1, -1, 0), the cosine is 0.707. For a height of 10 above lookTrans, the
        // distance is 14.14 and the point is offset by (10, 10, 0). The projector then keeps this
        // offset from the follow target. If m_moveToPosDir is still zero or horizontal, the
        // division gives infinity or NaN.
        float rayCos = Vector3.Dot(Vector3.up, m_moveToPosDir);
        float distance = (vector - lookTrans.position).y / rayCos;

        Vector3 testPos = lookTrans.position + m_moveToPosDir * distance;

        m_vector = testPos - vector;

        m_followTran = follow;
        m_renderCamera = cam;
    }

}
