/*
 * A component with one inspector flag and no behaviour of its own.
 */
using UnityEngine;

public class UIDragDropSurfaceExtend : MonoBehaviour
{
	/// <summary>
	/// Whether to rotate the object after it has been dropped onto this surface.
	/// </summary>

	public bool rotatePlacedObject = false;
}
