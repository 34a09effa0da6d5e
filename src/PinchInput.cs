/*
 * Holds the latest pinch delta and vertical mouse-scroll amount, written whenever an OnPinch
 * message arrives, for other code to read through a shared instance.
 */
using UnityEngine;

namespace WelreNia {

    public class PinchInput : MonoBehaviour {

        private static PinchInput instance = null;
        public static PinchInput Instance
        {
            get
            {
                if (!instance)
                {
                    // FindObjectsOfTypeAll also returns inactive objects; the first match is
                    // cached.
                    PinchInput[] arr = Resources.FindObjectsOfTypeAll(typeof(PinchInput)) as PinchInput[];
                    instance = arr.Length > 0 ? arr[0] : null;
                }
                return instance;
            }
        }

        public float pinchFactor;
        public float scrollfact;

        void OnPinch(PinchGesture gesture)
        {
            pinchFactor = gesture.Delta;

            scrollfact = Input.mouseScrollDelta.y;
        }
    }
}
