/*
 * Where the stick's moves end up: it remembers the stick being moved and, when the move ends (the
 * stick let go, or the avatar told so when no key is down), forgets it.
 */
using UnityEngine;

public class Move_JoyStick : SingletonBehaviour<Move_JoyStick>
{
    private Joystick m_joystick;

    public void Joystick_On_JoystickMove(Joystick joystick)
    {
        m_joystick = joystick;
    }

    public void Joystick_On_JoystickMoveEnd(Joystick joystick)
    {
        m_joystick = null;
    }
}
