/*
 * A critical hit number: it pops to twice its size in the first tenth of a second, shrinks
 * back while rising, then goes back to the pool like a damage number.
 */
using UnityEngine;

public class Flyword_bingo : Flyword_damage
{
    private const float POP_TIME = 0.1f;

    protected override Vector3 GetOffset(float time)
    {
        float pop = time < POP_TIME ? 1f + time / POP_TIME : Mathf.Max(1f, 2f - (time - POP_TIME) / (LIFE_TIME - POP_TIME));
        transform.localScale = m_startScale * pop;
        return new Vector3(0f, RISE_SPEED * 0.5f * time, 0f);
    }
}
