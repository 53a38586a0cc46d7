/*
 * Pairs a link sprite with the particle effect ID drawn on it.
 */
using UnityEngine;

public class CGodRoadSuolian
{
    public CSprite sprite;
    public int effectID;
}
