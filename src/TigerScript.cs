/*
 * Ties one script's event node to a manager. Enabling the component registers it with
 * myScriptManager and disabling unregisters it. The manager then forwards queued events and
 * per-frame ticks, which are passed on to tigerEvent when one is assigned.
 */
using UnityEngine;

using System.Collections.Generic;

namespace WelreNia
{
    public class TigerScript : TBBase
    {
        public TigerScriptManager myScriptManager;
        public EventScriptObject tigerEvent;
        public List<ScriptObject> scriptObjects = new List<ScriptObject>();
		public List<ObjectSelfScriptObject> selfObjects = new List<ObjectSelfScriptObject>();

		private void OnEnable()
		{
			if (myScriptManager)
            {
                myScriptManager.LoadScript(this);
            }
        }

        private void OnDisable() 
        {
            if (myScriptManager)
            {
                myScriptManager.UnloadScript(this);
            }
        }

        public void Event(ScriptEventInfo objectInfo) 
        {
            // With no event node assigned, events and ticks are dropped.
            if (tigerEvent) 
            {
                tigerEvent.DidReceiveEvent(objectInfo);
            }
        }

        public void EnterFrame(float deltaTime)
        {
            if (tigerEvent)
            {
                tigerEvent.DidEnterFrame(deltaTime);
            }
        }
    }
}
