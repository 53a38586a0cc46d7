using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of loaded models kept for reuse: objects are put back by path and taken out again;
/// ClearAllMemory destroys what the pool holds. Each factory (SingletonObject) is one pool.
/// </summary>
public class BaseFactory
{
	Dictionary<string, List<FactoryObject>> m_memory = new Dictionary<string, List<FactoryObject>>();

	public void RemoveMemoryObj(FactoryObject fo)
	{
		if (fo == null || fo.obj == null)
			return;
		fo.obj.SetActive(false);
		List<FactoryObject> list;
		if (!m_memory.TryGetValue(fo.path, out list))
		{
			list = new List<FactoryObject>();
			m_memory.Add(fo.path, list);
		}
		if (!list.Contains(fo))
			list.Add(fo);
	}

	/// <summary>A pooled object of that path, or null when the pool has none (destroyed ones are dropped).</summary>
	public FactoryObject GetMemoryObj(string path)
	{
		List<FactoryObject> list;
		if (m_memory.TryGetValue(path, out list))
		{
			while (list.Count > 0)
			{
				FactoryObject pooled = list[list.Count - 1];
				list.RemoveAt(list.Count - 1);
				if (pooled.obj != null)
				{
					pooled.obj.SetActive(true);
					return pooled;
				}
			}
		}
		return null;
	}

	public void ClearAllMemory(bool bUnload = false)
	{
		foreach (List<FactoryObject> list in m_memory.Values)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].obj != null)
					Object.Destroy(list[i].obj);
			}
		}
		m_memory.Clear();
		if (bUnload)
			Resources.UnloadUnusedAssets();
	}
}
