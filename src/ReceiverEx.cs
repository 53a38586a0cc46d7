/*
 * Marks a mesh as a shadow receiver for ShadowManagerEx. It swaps listed shaders for their
 * "_Shadow" variants, registers itself so the manager can push the projector matrix, shadow
 * texture and alpha to its materials, and unregisters on destroy. It works on the renderer's
 * shared materials, so the changes affect every renderer that uses those materials. Awake must
 * cache the materials before Start runs Initialize and then registers.
 */
using UnityEngine;
using System.Collections.Generic;

public class ReceiverEx : MonoBehaviour 
{
    private MeshRenderer m_meshRenderer;
    private Material[] m_materials;
    private int m_materialCount;
    private string m_shadowShaderName = "_Shadow";
    void Awake()
    {
        m_meshRenderer = GetComponent<MeshRenderer>();
        if (null == m_meshRenderer)
            return;

        // Material count is cached once here, and every later method returns early when it is
        // zero.
        m_materials = m_meshRenderer.sharedMaterials;
        if (null != m_materials)
        {
            m_materialCount = m_materials.Length;
        }
    }

    void Start()
    {
        Initialize();

        AddReceiver();
    }

    public void Initialize()
    {
        if (m_materialCount <= 0 || null == SingletonBehaviour<ShadowManagerEx>.GetInst())
            return;
        if (!SingletonBehaviour<ShadowManagerEx>.GetInst().Open)
        {
            return;
        }

        List<string> names = SingletonBehaviour<ShadowManagerEx>.GetInst().ReplaceShaderNames;

        if (null == names)
        {
            return;
        }

        // A shader is swapped only when its exact name is in the manager's list and a shader with
        // the "_Shadow" suffix can be found. Otherwise the material is left unchanged.
        for (int i = 0; i < m_materialCount; i++)
        {
            string originShaderName = m_materials[i].shader.name;
            if (names.Contains(originShaderName))
            {
                Shader shader = DynamicShader.GetShader(originShaderName + m_shadowShaderName);
                if (null != shader)
                {
                    m_materials[i].shader = shader;
                }
            }
        }
    }

    public void ResetMatrix(Matrix4x4 matrix)
    {
        if (m_materialCount <= 0)
            return;

        for (int i = 0; i < m_materialCount; i++)
        {
            m_materials[i].SetMatrix("_GlobalProjector", matrix);
        }
    }

    public void ResetTexture(Texture shadowMap)
    {
        if (m_materialCount <= 0)
            return;

        for (int i = 0; i < m_materialCount; i++)
        {
            if (m_materials[i].HasProperty("_ShadowTex"))
            {
                m_materials[i].SetTexture("_ShadowTex", shadowMap);
            } 
        }
    }

    public void Restore()
    {
        if (m_materialCount <= 0)
            return;

        string shaderName;
        for (int i = 0; i < m_materialCount; i++)
        {
            // Only materials exposing _ShadowTex are reverted. Removing "_Shadow" deletes every
            // occurrence in the name, and the base name is then looked up again.
            if (m_materials[i].HasProperty("_ShadowTex"))
            {
                m_materials[i].SetTexture("_ShadowTex", null);

                shaderName = m_materials[i].shader.name;
                shaderName = shaderName.Replace(m_shadowShaderName, string.Empty);
                m_materials[i].shader = DynamicShader.GetShader(shaderName);
            }
        }
    }

    public void ResetAlpha(float alpha)
    {
        if (m_materialCount <= 0)
            return;

        Color color = Color.white;
        color.a = alpha;

        for (int i = 0; i < m_materialCount; i++)
        {
            if (m_materials[i].HasProperty("_ShadowColor"))
            {
                m_materials[i].SetColor("_ShadowColor", color);
            }
        }
    }

    void OnDestroy()
    {
        RemoveReceiver();
    }

    private void AddReceiver()
    {
        if (null != m_meshRenderer && null != SingletonBehaviour<ShadowManagerEx>.GetInst())
        {
            // While shadows are open, the manager immediately pushes the current texture and
            // matrix to this receiver.
            SingletonBehaviour<ShadowManagerEx>.GetInst().AddReceiver(this);
        }
        else
        {
            // Without a renderer or a manager the component is turned off, and it does not
            // register.
            enabled = false;
        }
    }

    private void RemoveReceiver()
    {
        if (null != m_meshRenderer && null != SingletonBehaviour<ShadowManagerEx>.GetInst())
            SingletonBehaviour<ShadowManagerEx>.GetInst().RemoveReceiver(this);
    }
}
