using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pool of fly word objects (SingletonObject). GetMemoryObj takes a pooled word of that name, or
/// makes one from the word model resources/other/flyword/&lt;name&gt;.x; RemoveMemoryObj hides a
/// word and puts it back.
/// </summary>
public class FlywordFactory
{
	const string FLYWORD_PATH = "resources/other/flyword/";

	Dictionary<string, List<FactoryObject>> m_memory = new Dictionary<string, List<FactoryObject>>();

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
		GameObject prefab = Resources.Load(FLYWORD_PATH + path.ToLower() + ".x", typeof(GameObject)) as GameObject;
		GameObject obj = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject(path);
		obj.name = path;
		obj.SetActive(true);
		return new FactoryObject(path, obj);
	}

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
}
