using UnityEngine;

/// <summary>
/// Called when a drag of a button starts, with the press value and the dragged clone.
/// </summary>
public delegate void OnButtonDragDropStartDelegate(CButton source, bool pressValue, GameObject clone);
