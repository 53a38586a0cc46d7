using UnityEngine;

/// <summary>
/// Called when a dragged button is dropped, with the press value, the surface under it and the clone.
/// </summary>
public delegate void OnButtonDragDropReleaseDelegate(CButton source, bool pressValue, GameObject surface, GameObject clone);
