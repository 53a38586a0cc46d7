using UnityEngine;

/// <summary>
/// Called while a button is dragged, with the press value, the move and the dragged clone.
/// </summary>
public delegate void OnButtonDragDropMoveDelegate(CButton source, bool pressValue, Vector3 delta, GameObject clone);
