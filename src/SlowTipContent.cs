/*
 * Holds one timed tip message and moves it through a small state machine. Update is called each
 * frame by its mediator: None shows the text on the shared label and starts the stay timer. When
 * that timer runs out, Stay starts NGUI fades of alpha and position. OnFadeFinished, the tween's
 * finish callback, then marks the entry as Finish.
 */
using UnityEngine;

public class SlowTipContent
{
    public string text;
    public float stayTime;
    public float fadeTime;
    public Color color;
    public eSlowTipState state;
    public CLabel label;

    private Timer m_timer;

    public void Update()
    {
        switch (state)
        {
            case eSlowTipState.None:
                m_timer = new Timer();
                m_timer.SetTimer(stayTime);
                label.Text = text;
                label.SetColor(color);
                label.SetAlpha = 1.0f;
                label.ElementObj.transform.localPosition = new Vector3(0, -150, 0);
                state = eSlowTipState.Stay;
                break;

            case eSlowTipState.Stay:
                if (m_timer != null && m_timer.IsExpired(false))
                {
                    state = eSlowTipState.Fade;
                    m_timer.SetTimer(fadeTime);
                    TweenAlpha alpha = TweenAlpha.Begin(label.ElementObj, fadeTime, 0);
                    TweenPosition position = TweenPosition.Begin(label.ElementObj, fadeTime, Vector3.zero);
                    EventDelegate.Add(alpha.onFinished, OnFadeFinished);
                }
                break;

            // Nothing happens here per frame. The state changes only when the alpha tween calls
            // OnFadeFinished.
            case eSlowTipState.Fade:
                break;
        }
    }

    private void OnFadeFinished()
    {
        state = eSlowTipState.Finish;
    }
}
