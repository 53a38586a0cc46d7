/*
 * Marks a platform of a battle scene that triggers can move; the scene puts it on layer 10 and
 * finds it by the two-digit number that ends its name (CBaseScene.FindPlatform).
 */
using UnityEngine;

public class PlatformMove : MonoBehaviour
{
}
