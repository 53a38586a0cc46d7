/*
 * The on-screen stick of the home and battle HUDs (added to the panel's NguiJoystick node). A press
 * holds it, a drag moves the thumb within Radius of the centre, the release puts the thumb back
 * and ends the move on Move_JoyStick. Bg and Thumb show at MinAlpha while the stick is idle.
 */
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float MinAlpha = 0.5f;
    public UISprite Bg;
    public UISprite Thumb;
    public float Radius = 65f;
    public bool IsHolding;

    private Vector2 m_offset = Vector2.zero;

    /// <summary>The stick's direction, each axis in -1..1.</summary>
    public Vector2 Direction
    {
        get { return Radius > 0f ? m_offset / Radius : Vector2.zero; }
    }

    void Start()
    {
        if (SingletonBehaviour<Move_JoyStick>.GetInst() == null)
        {
            gameObject.AddComponent<Move_JoyStick>();
        }
        SetAlpha(MinAlpha);
    }

    void OnPress(bool pressed)
    {
        IsHolding = pressed;
        if (pressed)
        {
            SetAlpha(1f);
            return;
        }
        m_offset = Vector2.zero;
        SetThumb();
        SetAlpha(MinAlpha);
        Move_JoyStick move = SingletonBehaviour<Move_JoyStick>.GetInst();
        if (move != null)
        {
            move.Joystick_On_JoystickMoveEnd(this);
        }
    }

    void OnDrag(Vector2 delta)
    {
        if (!IsHolding)
        {
            return;
        }
        m_offset += delta;
        if (m_offset.magnitude > Radius)
        {
            m_offset = m_offset.normalized * Radius;
        }
        SetThumb();
        Move_JoyStick move = SingletonBehaviour<Move_JoyStick>.GetInst();
        if (move != null)
        {
            move.Joystick_On_JoystickMove(this);
        }
    }

    private void SetThumb()
    {
        if (Thumb != null)
        {
            Thumb.transform.localPosition = new Vector3(m_offset.x, m_offset.y, 0f);
        }
    }

    private void SetAlpha(float alpha)
    {
        if (Bg != null)
        {
            Bg.alpha = alpha;
        }
        if (Thumb != null)
        {
            Thumb.alpha = alpha;
        }
    }
}
