using UnityEngine;

/// <summary>
/// Called when a drag of a checkbox starts, with its value and the dragged clone.
/// </summary>
public delegate void OnCheckBoxDragDropStartDelegate(CCheckbox source, bool value, GameObject clone);
