// Stand-in for the EasyTouch add-on's touch dispatcher (HedgehogTeam.EasyTouch.EasyTouch): a touch-start hook the host raises on a picked GameObject, and the camera it picks with.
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

        // Called by the host when a touch begins on a GameObject (null when nothing was picked).
        public static void RaiseTouchStart(GameObject picked)
        {
            TouchStartHandler handler = On_TouchStart;
            if (handler != null)
            {
                Gesture gesture = new Gesture();
                gesture.pickObject = picked;
                handler(gesture);
            }
        }
    }
}
