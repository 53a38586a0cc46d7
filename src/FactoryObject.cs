using UnityEngine;

/// <summary>
/// One pooled object of a factory: the path it was loaded from and the GameObject.
/// </summary>
public class FactoryObject
{
	public string path;
	public GameObject obj;

	public FactoryObject(string path, GameObject obj)
	{
		this.path = path;
		this.obj = obj;
	}
}
