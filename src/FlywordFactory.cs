using UnityEngine;

/// <summary>
/// Pool of fly word objects (SingletonObject). GetMemoryObj takes a pooled word of that name, or
/// makes one from the word model resources/other/flyword/&lt;name&gt;.x; RemoveMemoryObj hides a
/// word and puts it back.
/// </summary>
public class FlywordFactory : BaseFactory
{
	const string FLYWORD_PATH = "resources/other/flyword/";

	public new FactoryObject GetMemoryObj(string path)
	{
		FactoryObject pooled = base.GetMemoryObj(path);
		if (pooled != null)
			return pooled;
		GameObject prefab = Resources.Load(FLYWORD_PATH + path.ToLower() + ".x", typeof(GameObject)) as GameObject;
		GameObject obj = prefab != null ? Object.Instantiate(prefab) as GameObject : new GameObject(path);
		obj.name = path;
		obj.SetActive(true);
		return new FactoryObject(path, obj);
	}
}
