using UnityEngine;

/// <summary>
/// Called when a dragged checkbox is dropped, with its value, the surface under it and the clone.
/// </summary>
public delegate void OnCheckBoxDragDropReleaseDelegate(CCheckbox source, bool value, GameObject surface, GameObject clone);
