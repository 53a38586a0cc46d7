/*
 * MonoBehaviour that forwards play-step numbers to a callback that can be assigned.
 */
using UnityEngine;

[System.Serializable]
public class PlaySound : MonoBehaviour
{
    private PlayStepHandle stepHandle;

    /// <summary>
    /// 播放步骤通知
    /// </summary>
    public PlayStepHandle StepHandle
    {
        get
        {
            return stepHandle;
        }
        set
        {
            stepHandle = value;
        }
    }

    /// <summary>
    /// 播放步骤通知
    /// </summary>
    /// <param name="step"></param>
    void PlayStep(int step)
    {
        // With no handler assigned, the step number is dropped.
        if (stepHandle == null)
        {
            return;
        }
        stepHandle(step);
    }
}
