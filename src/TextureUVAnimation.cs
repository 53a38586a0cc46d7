/*
 * Sits on an effect whose texture steps through frames: a new frame every changeInterval
 * seconds, starting mStartTime seconds after the effect appears. Effects scale both by their
 * play speed.
 */
using UnityEngine;

public class TextureUVAnimation : MonoBehaviour
{
    public float changeInterval = 0.1f;
    public float mStartTime = 0f;
}
