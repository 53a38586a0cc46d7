/*
 * The "miss" word over an npc that dodged (also the base of the "immune" word). It plays as a
 * damage number does, but slides sideways (moveDir -1 left for the player, 1 right for an enemy)
 * and rises slower.
 */
using UnityEngine;

public class Flyword_miss : Flyword_damage
{
    private const float SLIDE_SPEED = 1f;
    private const float MISS_RISE_SPEED = 0.8f;

    public int moveDir = 1;

    protected override Vector3 GetOffset(float time)
    {
        return new Vector3(moveDir * SLIDE_SPEED * time, MISS_RISE_SPEED * time, 0f);
    }
}
