/*
 * Makes the list items of CDynamicComponent: GetMemoryPanel takes a pooled instance of the named
 * component view or instantiates the view (loaded through LoadHelp from
 * resources/uiresources/component/<name>.x; the mediator that shows the list preloads it), names
 * the instance as the view's root, puts it under the given parent and hands it back wrapped in a
 * non-root CPanel whose elements are already found. RemoveMemoryPanel hides an item and keeps it,
 * under a holder named "Component", for the next GetMemoryPanel of the same name.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComponentFactory
{
    private Dictionary<string, Stack<CPanel>> m_pool = new Dictionary<string, Stack<CPanel>>();

    private GameObject m_holder;

    private UnityEngine.Object m_loadedAsset;

    public CPanel GetMemoryPanel(string itemName, GameObject parent)
    {
        CPanel panel = null;
        Stack<CPanel> stack;
        if (m_pool.TryGetValue(itemName, out stack))
        {
            while (stack.Count > 0 && panel == null)
            {
                panel = stack.Pop();
                if (panel.ElementObj == null)
                {
                    panel = null;
                }
            }
        }

        if (panel == null)
        {
            m_loadedAsset = null;
            LoadHelp.LoadObject(itemName, UITool.GetComponentRelativePath(itemName), ThreadPriority.High, LoadComponentCompleted, false, true);
            if (m_loadedAsset == null)
            {
                MyLog.LogError("ComponentFactory can't load component:" + itemName);
                return null;
            }

            GameObject obj = (GameObject)UnityEngine.Object.Instantiate(m_loadedAsset);
            obj.name = m_loadedAsset.name;
            m_loadedAsset = null;

            panel = new CPanel(false);
            panel.ElementName = itemName;
            panel.ElementObj = obj;
            panel.ParentObj = parent;
            Place(obj, parent);
            panel.Init();
            panel.PreloadUI();
        }
        else
        {
            panel.ParentObj = parent;
            Place(panel.ElementObj, parent);
        }

        return panel;
    }

    public void RemoveMemoryPanel(CPanel panel)
    {
        if (panel == null || panel.ElementObj == null)
        {
            return;
        }

        if (m_holder == null)
        {
            m_holder = new GameObject("Component");
            GameObject.DontDestroyOnLoad(m_holder);
        }

        panel.ElementObj.SetActive(false);
        panel.ElementObj.transform.parent = m_holder.transform;

        Stack<CPanel> stack;
        if (!m_pool.TryGetValue(panel.ElementName, out stack))
        {
            stack = new Stack<CPanel>();
            m_pool.Add(panel.ElementName, stack);
        }
        if (!stack.Contains(panel))
        {
            stack.Push(panel);
        }
    }

    private void LoadComponentCompleted(string interim, UnityEngine.Object asset)
    {
        m_loadedAsset = asset;
    }

    private void Place(GameObject obj, GameObject parent)
    {
        if (parent != null)
        {
            obj.transform.parent = parent.transform;
            Common.SetObjectAlllayer(obj, parent.layer);
        }
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.transform.localScale = Vector3.one;
    }
}
