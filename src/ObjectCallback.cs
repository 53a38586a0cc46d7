using UnityEngine;

/// <summary>
/// Called when a CObject has loaded, with its GameObject and the arguments stored with it.
/// </summary>
public delegate void ObjectCallback(GameObject o, params object[] args);
