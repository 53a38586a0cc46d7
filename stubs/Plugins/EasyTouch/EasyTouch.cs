// Stand-in for the EasyTouch add-on's touch dispatcher (HedgehogTeam.EasyTouch.EasyTouch): the touch-start hook the game sets (no touch is raised: the host taps with the mouse), and the camera it picks with.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);

        // A plain static field (not an event), so callers may assign it with '=' and clear it with null.
        public static TouchStartHandler On_TouchStart;

        private static Camera m_camera;

        public static void SetCamera(Camera cam)
        {
            m_camera = cam;
        }
    }
}
