// Stand-in for the EasyTouch add-on's gesture data (HedgehogTeam.EasyTouch.Gesture): what a touch picked.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickObject;
    }
}
