// Stand-in for the engine's rendering types (Camera, Material, Shader, textures, Font, renderers): state only, nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        ARGB4444 = 2,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        Default = 7
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1
    }

    public class Camera : Behaviour
    {
        private float m_aspect;
        private bool m_aspectSet;

        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height of the pixel rectangle, unless set.</summary>
        public float aspect
        {
            get
            {
                if (m_aspectSet)
                    return m_aspect;
                Rect r = pixelRect;
                return r.height > 0f ? r.width / r.height : 1f;
            }
            set
            {
                m_aspect = value;
                m_aspectSet = true;
            }
        }

        /// <summary>The viewport rect in pixels of the target (the render texture, else the screen).</summary>
        private Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        /// <summary>
        /// Nothing is drawn here, while Unity's Render draws the camera's view into targetTexture
        /// or the screen.
        /// </summary>
        public void Render()
        {
        }

        // Half extents of the view at distance 1 (perspective) or in world units (orthographic).
        private void HalfExtents(out float halfW, out float halfH)
        {
            if (orthographic)
                halfH = orthographicSize;
            else
                halfH = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            halfW = halfH * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float x = Vector3.Dot(d, t.right);
            float y = Vector3.Dot(d, t.up);
            float z = Vector3.Dot(d, t.forward);
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            if (!orthographic)
            {
                if (z == 0f)
                    return new Vector3(0.5f, 0.5f, 0f);
                halfW *= z;
                halfH *= z;
            }
            return new Vector3(0.5f + 0.5f * x / halfW, 0.5f + 0.5f * y / halfH, z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            float halfW, halfH;
            HalfExtents(out halfW, out halfH);
            float z = position.z;
            if (!orthographic)
            {
                halfW *= z;
                halfH *= z;
            }
            float x = (position.x * 2f - 1f) * halfW;
            float y = (position.y * 2f - 1f) * halfH;
            return t.position + t.right * x + t.up * y + t.forward * z;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        private Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect r = pixelRect;
            return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>A ray from the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position);
            v.z = nearClipPlane;
            Vector3 origin = ViewportToWorldPoint(v);
            Transform t = transform;
            Vector3 dir = orthographic ? t.forward : (origin - t.position);
            return new Ray(origin, dir);
        }
    }

    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        /// <summary>The shader of that name; a blank one is made the first time a name is asked.</summary>
        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader here, made blank on first request, whereas Unity's
            // Shader.Find returns null for a shader it cannot find.
            if (!s_shaders.TryGetValue(name, out s) || s == null)
            {
                s = new Shader();
                s.name = name;
                s_shaders[name] = s;
            }
            return s;
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        private int m_renderQueue = -1;

        internal Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            m_renderQueue = source.m_renderQueue;
            foreach (KeyValuePair<string, object> kv in source.m_props)
                m_props[kv.Key] = kv.Value;
        }

        public Shader shader { get; set; }

        /// <summary>The queue set on this material, else the geometry queue.</summary>
        public int renderQueue
        {
            get { return m_renderQueue >= 0 ? m_renderQueue : 2000; }
            set { m_renderQueue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        /// <summary>True for a property that has been given a value. A stand-in shader lists no
        /// properties, so with a shader every property is taken as present.</summary>
        public bool HasProperty(string propertyName)
        {
            return m_props.ContainsKey(propertyName) || shader != null;
        }

        private T Get<T>(string propertyName)
        {
            object v;
            if (m_props.TryGetValue(propertyName, out v) && v is T)
                return (T)v;
            return default(T);
        }

        public void SetColor(string propertyName, Color value) { m_props[propertyName] = value; }
        public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
        public void SetFloat(string propertyName, float value) { m_props[propertyName] = value; }
        public float GetFloat(string propertyName) { return Get<float>(propertyName); }
        public void SetInt(string propertyName, int value) { m_props[propertyName] = (float)value; }
        public int GetInt(string propertyName) { return (int)Get<float>(propertyName); }
        public void SetMatrix(string propertyName, Matrix4x4 value) { m_props[propertyName] = value; }
        public void SetTexture(string propertyName, Texture value) { m_props[propertyName] = value; }
        public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName); }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public int anisoLevel { get; set; } = 1;
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        /// <summary>The blank placeholder for a texture that is not shipped: one pixel, as no real texture is empty.</summary>
        internal Texture2D()
        {
            width = 1;
            height = 1;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        /// <summary>Copies a block of the active render texture; nothing is drawn there and no pixel is read back.</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// Nothing is uploaded here; in Unity, Apply sends the texture's pixel changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }

        internal RenderTexture()
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public bool useMipMap { get; set; }
        /// <summary>Nothing is allocated here.</summary>
        public bool Create()
        {
            return true;
        }
        /// <summary>Nothing was allocated, so nothing is freed.</summary>
        public void Release()
        {
        }
    }

    public class Font : Object
    {
        private Material m_material;

        /// <summary>The font's material; a dynamic font starts with a small blank glyph texture.</summary>
        public Material material
        {
            get
            {
                if (m_material == null)
                {
                    m_material = new Material((Shader)null);
                    m_material.mainTexture = new Texture2D(256, 256, TextureFormat.Alpha8, false);
                }
                return m_material;
            }
            set { m_material = value; }
        }

        /// <summary>No glyphs are drawn here, so there is nothing to add.</summary>
        public void RequestCharactersInTexture(string characters)
        {
        }
    }

    public class Renderer : Component
    {
        private Material[] m_materials = new Material[0];
        private bool m_instanced;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_materials.Length > 0 ? m_materials[0] : null; }
            set
            {
                if (m_materials.Length == 0)
                    m_materials = new Material[1];
                m_materials[0] = value;
                m_instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_materials.Clone(); }
            set
            {
                m_materials = value != null ? (Material[])value.Clone() : new Material[0];
                m_instanced = false;
            }
        }

        /// <summary>This renderer's own copies of its materials: made on first use, as the engine does.</summary>
        public Material[] materials
        {
            get
            {
                if (!m_instanced)
                {
                    for (int i = 0; i < m_materials.Length; i++)
                        if (m_materials[i] != null)
                            m_materials[i] = new Material(m_materials[i]);
                    m_instanced = true;
                }
                return (Material[])m_materials.Clone();
            }
        }

        public Material material
        {
            get
            {
                if (m_materials.Length == 0 || m_materials[0] == null)
                {
                    if (m_materials.Length == 0)
                        m_materials = new Material[1];
                    m_materials[0] = new Material((Shader)null);
                }
                return materials[0];
            }
            set
            {
                sharedMaterial = value;
                m_instanced = true;
            }
        }

        /// <summary>World bounds: a unit box around the transform, scaled by the world scale.</summary>
        public Bounds bounds
        {
            get { return Physics.WorldBounds(transform, Vector3.zero, Vector3.one); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
