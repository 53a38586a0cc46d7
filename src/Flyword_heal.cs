/*
 * A heal number over the player: it rises straight up, then goes back to the pool like a
 * damage number.
 */
using UnityEngine;

public class Flyword_heal : Flyword_damage
{
    protected override Vector3 GetOffset(float time)
    {
        return new Vector3(0f, RISE_SPEED * time, 0f);
    }
}
