using UnityEngine;

/// <summary>
/// Called when a collider enters or leaves a trigger, with the trigger's name and the other object.
/// </summary>
public delegate void TriggerBehaviourCallback(string triggerName, GameObject gameobj);
