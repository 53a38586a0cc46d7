/*
 * Marks a sprite as a screen background and how it follows the screen (anchor); CSprite sets it
 * together with the full design size.
 */
using UnityEngine;

public class BackgroundAnchor : MonoBehaviour
{
    public enum BKAnchor
    {
        STRETCH
    }

    public BKAnchor anchor = BKAnchor.STRETCH;
}
