/*
 * Sits on an effect that plays a sequence of textures; effects disable it while paused.
 */
using UnityEngine;

public class ReadArrayTexture : MonoBehaviour
{
}
