/*
 * Two callback signatures that each receive a GameObject and return nothing.
 */
using UnityEngine;

public delegate void AddHookGameobj(GameObject go);

public delegate void AddHookFinish(GameObject go);
