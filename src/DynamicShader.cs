/*
 * Shaders and materials the game sets at run time. GetShader finds a shader by name.
 * ReplaceUnSupportShader gives every renderer under an object the shader of the same name found
 * here again (the bundled shader may not run on the device). GetMaterials returns the material
 * at a path, loaded once and kept; LoadAllMaterials loads the materials the particle table names
 * (rows whose path is a material) ahead of use.
 */
using System.Collections.Generic;
using UnityEngine;

public static class DynamicShader
{
    private static Dictionary<string, Material> m_materialDict = new Dictionary<string, Material>();

    public static Shader GetShader(string name)
    {
        return Shader.Find(name);
    }

    public static void ReplaceUnSupportShader(GameObject o)
    {
        if (o == null)
        {
            return;
        }
        Renderer[] renderers = o.GetComponentsInChildren<Renderer>(true);
        for (int i = 0; i < renderers.Length; i++)
        {
            Material[] materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                if (materials[j] != null && materials[j].shader != null)
                {
                    materials[j].shader = Shader.Find(materials[j].shader.name);
                }
            }
        }
    }

    public static Material GetMaterials(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }
        string key = path.ToLower();
        Material material;
        if (!m_materialDict.TryGetValue(key, out material) || material == null)
        {
            material = Resources.Load(key, typeof(Material)) as Material;
            if (material == null)
            {
                return null;
            }
            m_materialDict[key] = material;
        }
        return new Material(material);
    }

    public static void LoadAllMaterials()
    {
        foreach (ParticleContent content in HolderManager.m_ParticleHolder.GetDict().Values)
        {
            if (!string.IsNullOrEmpty(content.Path) && content.Path.ToLower().EndsWith(".mat"))
            {
                GetMaterials(content.Path);
            }
        }
    }
}
