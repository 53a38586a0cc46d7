using UnityEngine;

/// <summary>
/// Called while a checkbox is dragged, with its value, the move and the dragged clone.
/// </summary>
public delegate void OnCheckBoxDragDropMoveDelegate(CCheckbox source, bool value, Vector3 delta, GameObject clone);
