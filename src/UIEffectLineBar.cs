/*
 * A bar-shaped UI effect that fills to a part of its length; SetPercent sets that part (0 to 1),
 * which scales the effect along x.
 */
using UnityEngine;

public class UIEffectLineBar : MonoBehaviour
{
    public void SetPercent(float percent)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Clamp01(percent), scale.y, scale.z);
    }
}
