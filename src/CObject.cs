/*
 * One model, effect or scene loaded by path: the caller sets Name, Layer, BornPosition/Rotation,
 * CallBack and the rest, then LoadObject instantiates the asset (through LoadHelp, or out of the
 * pool of its factory when IsMemoryFactory is set and the factory keeps one) and hands the
 * instance to CallBack with Args. DestroyGameObject(Memory) puts a pooled instance back into its
 * factory; any other destroy removes the instance.
 */
using UnityEngine;

public class CObject
{
    private string m_path;
    private GameObject m_gameObject;
    private bool m_bDestroyed;

    public string Name = string.Empty;
    public object[] Args;
    public ObjectCallback CallBack;
    public bool IsMemoryFactory;
    public eObjectType ObjectType;
    /// <summary>Layer given to the whole instance; below 0 the asset's own layers stay.</summary>
    public int Layer = -1;
    public bool IsShow = true;
    public Vector3 BornPosition = Vector3.zero;
    public Quaternion BornRotation = Quaternion.identity;
    /// <summary>True when the instance came out of a factory's pool.</summary>
    public bool FormMemory;

    public CObject(string path)
    {
        m_path = path == null ? string.Empty : path.ToLower();
    }

    /// <summary>The asset path this object loads.</summary>
    public string Key
    {
        get { return m_path; }
    }

    public GameObject gameCObject
    {
        get { return m_gameObject; }
    }

    public Transform transform
    {
        get { return m_gameObject == null ? null : m_gameObject.transform; }
    }

    public Vector3 Position
    {
        get { return m_gameObject == null ? BornPosition : m_gameObject.transform.position; }
    }

    public GameObject GetObj()
    {
        return m_gameObject;
    }

    public void LoadObject()
    {
        m_bDestroyed = false;
        FormMemory = false;
        if (IsMemoryFactory)
        {
            FactoryObject fo = GetMemoryObj();
            if (fo != null && fo.obj != null)
            {
                FormMemory = true;
                SetUp(fo.obj);
                return;
            }
        }
        LoadHelp.LoadObject(m_path, m_path, ThreadPriority.Normal, LoadCompleted, false, IsMemoryFactory);
    }

    private void LoadCompleted(string interim, Object asset)
    {
        if (m_bDestroyed)
        {
            return;
        }
        GameObject o = null;
        if (asset != null)
        {
            o = Object.Instantiate(asset) as GameObject;
        }
        if (o == null)
        {
            MyLog.LogError("CObject can't load: " + m_path);
            if (CallBack != null)
            {
                CallBack(null, Args);
            }
            return;
        }
        SetUp(o);
    }

    private void SetUp(GameObject o)
    {
        m_gameObject = o;
        Transform t = o.transform;
        t.parent = null;
        t.position = BornPosition;
        t.rotation = BornRotation;
        o.name = string.IsNullOrEmpty(Name) ? System.IO.Path.GetFileNameWithoutExtension(m_path) : Name;
        if (Layer >= 0)
        {
            Common.SetObjectAlllayer(o, Layer);
        }
        o.SetActive(IsShow);
        if (CallBack != null)
        {
            CallBack(o, Args);
        }
    }

    public void DestroyGameObject(eObjectDestroyType type)
    {
        m_bDestroyed = true;
        if (m_gameObject == null)
        {
            m_gameObject = null;
            return;
        }
        if (type == eObjectDestroyType.Memory && IsMemoryFactory && RemoveMemoryObj(new FactoryObject(m_path, m_gameObject)))
        {
            m_gameObject.transform.parent = null;
        }
        else
        {
            Object.Destroy(m_gameObject);
            if (type == eObjectDestroyType.UnloadAll)
            {
                LoadHelp.RemoveObject(m_path, true);
            }
        }
        m_gameObject = null;
    }

    private FactoryObject GetMemoryObj()
    {
        switch (ObjectType)
        {
            case eObjectType.Monster:
                return SingletonObject<NpcFactory>.GetInst().GetMemoryObj(m_path);
            case eObjectType.Weapon:
                return SingletonObject<WeaponFactory>.GetInst().GetMemoryObj(m_path);
            case eObjectType.UiScene:
                return SingletonObject<UiSceneFactory>.GetInst().GetMemoryObj(m_path);
        }
        return null;
    }

    /// <summary>Hands the instance to its factory's pool; false when its type has no pool.</summary>
    private bool RemoveMemoryObj(FactoryObject fo)
    {
        switch (ObjectType)
        {
            case eObjectType.Monster:
                SingletonObject<NpcFactory>.GetInst().RemoveMemoryObj(fo);
                return true;
            case eObjectType.Weapon:
                SingletonObject<WeaponFactory>.GetInst().RemoveMemoryObj(fo);
                return true;
            case eObjectType.UiScene:
                SingletonObject<UiSceneFactory>.GetInst().RemoveMemoryObj(fo);
                return true;
        }
        return false;
    }
}
