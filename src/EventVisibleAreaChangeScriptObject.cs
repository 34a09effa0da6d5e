/*
 * Runs outAction each time an EventVisibleAreaChangedScriptInfo arrives, after the base event
 * handler has seen the event. Other event types go through the base handler only. Nothing from the
 * event is stored or exposed.
 */
using UnityEngine;

namespace WelreNia
{
    public class EventVisibleAreaChangeScriptObject : EventScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        [Header ("Out")]
        public ActionScriptObject outAction;
        /*___________________________________________________________*/

        public EventVisibleAreaChangeScriptObject ()
        {

        }

        /*____________________________
        EVENT RECIVER
        ____________________________*/
        public override void DidReceiveEvent(ScriptEventInfo tigerEvent) 
        {
            base.DidReceiveEvent(tigerEvent);

            if (tigerEvent is EventVisibleAreaChangedScriptInfo)
            {
                ExecuteAction(outAction);
            }
        }
    }
}
