/*
 * Turns screen touch events into action calls and values that can be queried. Each Begin, Moved or
 * Ended event updates the stored screen and world positions, rays and timestamps, then runs the
 * matching begin, hold or release action. GetNumber and GetVector read that stored state, so
 * values seen inside an action reflect the event that triggered it. There is no node or mode
 * filter, so every screen touch event is handled.
 */
using UnityEngine;

namespace WelreNia
{
    public class EventTouchScreenScriptObject : EventScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        [Header ("Out")]
        public ActionScriptObject outActionTouchBegin;
        public ActionScriptObject outActionTouchHold;
        public ActionScriptObject outActionTouchRelease;
        /*___________________________________________________________*/

        private Vector3	startScreenPosition,	currentScreenPosition;
        private Vector3	startWorldPosition,		currentWorldPosition;
        /// <summary>
        /// The rays are public, so other code can read the start and current ray directly; no
        /// getter here returns them.
        /// </summary>
        public Ray	startRay,		currentRay;
        private float startTime,		previousTime,		currentTime;

        public EventTouchScreenScriptObject ()
        {

        }

        /*____________________________
        EVENT RECIVER
        ____________________________*/
        public override void DidReceiveEvent(ScriptEventInfo tigerEvent) 
        {
            base.DidReceiveEvent(tigerEvent);

            if (tigerEvent is EventTouchScreenScriptInfo)
            {
                EventTouchScreenScriptInfo touchEvent = (EventTouchScreenScriptInfo) tigerEvent;
                // One timestamp is read per event, so every time field written for that event
                // agrees.
                float time = Time.time;

                switch (touchEvent.type) 
                {
                case ScriptEventTouchType.Begin:
                    // Begin sets all three times equal and copies start into current, so both time
                    // outputs and all deltas read zero inside the begin action.
                    startTime = time;
                    previousTime = time;
                    currentTime = time;

                    startScreenPosition = touchEvent.screenPosition;
                    startWorldPosition = touchEvent.worldPosition;
                    startRay = touchEvent.ray;

                    currentScreenPosition = startScreenPosition;
                    currentWorldPosition = startWorldPosition;
                    currentRay = startRay;

                    ExecuteAction(outActionTouchBegin);
                    break;
                case ScriptEventTouchType.Moved:
                    // Shifting currentTime into previousTime keeps the default time output equal
                    // to the gap since the last event.
                    previousTime = currentTime;
                    currentTime = time;

                    currentScreenPosition = touchEvent.screenPosition;
                    currentWorldPosition = touchEvent.worldPosition;
                    currentRay = touchEvent.ray;

                    ExecuteAction(outActionTouchHold);
                    break;
                case ScriptEventTouchType.Ended:
                    previousTime = currentTime;
                    currentTime = time;

                    currentScreenPosition = touchEvent.screenPosition;
                    currentWorldPosition = touchEvent.worldPosition;
                    currentRay = touchEvent.ray;

                    ExecuteAction(outActionTouchRelease);
                    break;
                }

                // Rebasing start to current after the action makes each delta cover only the
                // movement since the previous event. Example: screen x of 100 and then 130 gives a
                // delta x of 30 inside the hold action, and 0 afterwards.
                startScreenPosition = currentScreenPosition;
                startWorldPosition = currentWorldPosition;
                startRay = currentRay;
            }
        }

        /*____________________________
        GET NUMBER
        ____________________________*/
        public override float GetNumber (string outValue)
        {
            if (outValue == "out_timeFromBegin") 
            {
                return (currentTime - startTime);
            } 
            else 
            {
                return (currentTime - previousTime);
            }
        }

        /*____________________________
        GET VECTOR
        ____________________________*/
        public override Vector3 GetVector (string outValue)
        {
            switch (outValue) 
            {
            case "out_screenPos":
                return currentScreenPosition;
            case "out_touchScreenDelta":
                return (currentScreenPosition - startScreenPosition);
            case "out_worldPos":
                return currentWorldPosition;
            case "out_touchWorldDelta":
                return (currentWorldPosition - startWorldPosition);
            }

            // Any other key, including an empty one, yields a zero vector.
            return Vector3.zero;
        }
    }
}
