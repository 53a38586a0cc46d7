/*
 * Turns keyboard events seen in OnGUI into gamepad-style messages, sent with SendMessage to
 * components on the same GameObject. Arrow keys drive the left stick, keypad 0 to 8 send
 * button-down codes, and the 1 and 2 number keys set L2 and R2 pressure. Each message carries its
 * data as one comma-joined string, so a receiver must parse it and must declare a method whose
 * name matches the string exactly.
 */
using UnityEngine;

public class SimulateGamepad : MonoBehaviour
{
    // Private constants

    // Key codes
    const int KEYCODE_BACK = 4;
    /// <summary>
    /// These codes travel as decimal text: KEYCODE_BUTTON_A becomes the payload "96", and
    /// KEYCODE_BUTTON_L2 at full pressure becomes "104,1".
    /// </summary>
    const int KEYCODE_DPAD_UP = 19;
    const int KEYCODE_DPAD_DOWN = 20;
    const int KEYCODE_DPAD_LEFT = 21;
    const int KEYCODE_DPAD_RIGHT = 22;
    const int KEYCODE_BUTTON_A = 96;
    const int KEYCODE_BUTTON_B = 97;
    const int KEYCODE_BUTTON_X = 99;
    const int KEYCODE_BUTTON_Y = 100;
    const int KEYCODE_BUTTON_L1 = 102;
    const int KEYCODE_BUTTON_R1 = 103;
    const int KEYCODE_BUTTON_L2 = 104;
    const int KEYCODE_BUTTON_R2 = 105;
    const int KEYCODE_BUTTON_THUMBL = 106;
    const int KEYCODE_BUTTON_THUMBR = 107;
    const int KEYCODE_BUTTON_START = 108;
    const int KEYCODE_BUTTON_HELP = 198;
    const int KEYCODE_BUTTON_KEYBOARD = 199;
    const int KEYCODE_LEFT_STICK = 200;
    const int KEYCODE_RIGHT_STICK = 201;

    // Actions
    const int ACTION_DOWN = 0;
    const int ACTION_UP = 1;
    const int ACTION_PRESSURE = -1;

    // Status
    const int ACTION_DISCONNECTED = 0;
    const int ACTION_CONNECTED = 1;
    const int ACTION_CONNECTING = 2;

    // No value
    const int NONE = -100;

    // Unity Event
    Event currentEvent;

    /// <summary>
    /// MonoBehaviour
    /// </summary>
    void OnGUI() 
    {
        // OnGUI can run several times per frame for layout and repaint as well as input, and the
        // isKey check below lets only keyboard events send messages.
        if(Event.current != null)
        {
            // The field is read only within this call.
            this.currentEvent = Event.current;
            if (currentEvent.isKey) {
                if(currentEvent.type == EventType.KeyDown)
                {
                    // Each arrow sends a unit vector that replaces the last stick position rather
                    // than adding to it: holding Up sends "0,1", then pressing Right sends "1,0",
                    // not a diagonal.
                    if(currentEvent.keyCode == KeyCode.UpArrow)
                    {
                        this.SendMessageToLeftStick(0.0f, 1.0f);
                    }else if(currentEvent.keyCode == KeyCode.DownArrow)
                    {
                        this.SendMessageToLeftStick(0.0f, -1.0f);
                    }else if(currentEvent.keyCode == KeyCode.LeftArrow)
                    {
                        this.SendMessageToLeftStick(-1.0f, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.RightArrow)
                    {
                        this.SendMessageToLeftStick(1.0f, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.Keypad0)
                    {
                        // Keypad keys map to fixed codes, so Keypad0 sends KEYCODE_DPAD_UP (19)
                        // and Keypad3 sends KEYCODE_BUTTON_A (96). They send only a down message,
                        // because the KeyUp branch has no case for them.
                        this.SendMessageToButtonDown(KEYCODE_DPAD_UP);
                    }else if(currentEvent.keyCode == KeyCode.Keypad1)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_X);
                    }else if(currentEvent.keyCode == KeyCode.Keypad2)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_Y);
                    }else if(currentEvent.keyCode == KeyCode.Keypad3)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_A);
                    }else if(currentEvent.keyCode == KeyCode.Keypad4)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_B);
                    }else if(currentEvent.keyCode == KeyCode.Keypad5)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BACK);
                    }else if(currentEvent.keyCode == KeyCode.Keypad6)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_START);
                    }else if(currentEvent.keyCode == KeyCode.Keypad7)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_L1);
                    }else if(currentEvent.keyCode == KeyCode.Keypad8)
                    {
                        this.SendMessageToButtonDown(KEYCODE_BUTTON_R1);
                    }else if(currentEvent.keyCode == KeyCode.Alpha1)
                    {
                        // Keys 1 and 2 set trigger pressure to 1.0, and their KeyUp cases below
                        // set it back to 0.0.
                        this.SendMessageToPressure(KEYCODE_BUTTON_L2, 1.0f);
                    }else if(currentEvent.keyCode == KeyCode.Alpha2)
                    {
                        this.SendMessageToPressure(KEYCODE_BUTTON_R2, 1.0f);
                    }
                }
                else if (currentEvent.type == EventType.KeyUp)
                {
					// Releasing any arrow centres the stick at "0,0" even while another arrow is
					// held, so after pressing Up and Right and letting go of Right, the stick
					// reports no input.
					if(currentEvent.keyCode == KeyCode.UpArrow)
                    {
                        this.SendMessageToLeftStick(0.0f, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.DownArrow)
                    {
                        this.SendMessageToLeftStick(0.0f, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.LeftArrow)
                    {
                        this.SendMessageToLeftStick(0.0f, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.RightArrow)
                    {
                        this.SendMessageToLeftStick(0.0f, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.Alpha1)
                    {
                        this.SendMessageToPressure(KEYCODE_BUTTON_L2, 0.0f);
                    }else if(currentEvent.keyCode == KeyCode.Alpha2)
                    {
                        this.SendMessageToPressure(KEYCODE_BUTTON_R2, 0.0f);
                    }
                }
			}
		}
    }

    void SendMessageToLeftStick(float x, float y)
    {
        // Unity's SendMessage calls the named method on every MonoBehaviour of this GameObject,
        // and with the default options it logs an error when none has it. Only -1, 0 and 1 are
        // passed here, so each float prints without a decimal part.
        this.SendMessage("ReceiveLeftStickMessage", x.ToString() + "," + y.ToString());
    }

    void SendMessageToRightStick(float x, float y)
    {
        this.SendMessage("ReceiveRightStickMessage", x.ToString() + "," + y.ToString());
    }

    void SendMessageToButtonDown(int keycode)
    {
        // A handler must use this exact name, spelled "Buttom", to be called.
        this.SendMessage("ReceiveButtomDownMessage", keycode.ToString());
    }

    void SendMessageToButtonUp(int keycode)
    {
        this.SendMessage("ReceiveButtomUpMessage", keycode.ToString());
    }

    void SendMessageToPressure(int keycode, float val)
    {
        // The payload is "code,value", for example "105,0" when the 2 key is released.
        this.SendMessage("ReceivePressureMessage", keycode.ToString() + "," + val.ToString());
    }
}
