/*
 * Drives all registered scripts each frame. Update passes the frame time to EnterFrame, which
 * first ticks every script whose GameObject is active in the hierarchy and then delivers queued
 * events. TriggerEvent only queues an event; it is dispatched on the next EnterFrame, to every
 * active script in registration order.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace WelreNia
{
    public class TigerScriptManager : TBBase
    {
        [SerializeField]
        private List<ScriptEventInfo> untriggeredEvents = new List<ScriptEventInfo>();
        [SerializeField]
        private List<TigerScript> scripts = new List<TigerScript>();

        public DelayedObjectDestroyer destroyer;

        private void RemoveScript(TigerScript script)
        {
            if (scripts.Contains(script))
            {
                scripts.Remove(script);
            }
        }

        public void UnloadScript(TigerScript script)
        {
            if (scripts.Contains(script))
            {
                scripts.Remove(script);
            }
        }

        public void LoadScript(TigerScript script)
        {
            // Registration ignores a script already in the list, so repeated enables do not double
            // its ticks or events.
            if (!scripts.Contains(script))
            {
                scripts.Add(script);
            }
        }

        private TigerScript[] RunningScripts()
        {
            return scripts.ToArray();
        }

        private void ClearUntriggeredEvents()
        {
            this.untriggeredEvents.Clear();
        }

        private void Update()
        {
            EnterFrame(Time.deltaTime);
        }

        public void EnterFrame(float deltaTime)
        {
            // Iterating over a copy lets scripts load or unload others during callbacks without
            // changing this loop.
            TigerScript[] scriptsCopy = scripts.ToArray();

            for (int i = 0; i < scriptsCopy.Length; i++)
            {
                if (scriptsCopy[i].gameObject.activeInHierarchy)
                {
                    scriptsCopy[i].EnterFrame(deltaTime);
                }
            }


            ScriptEventInfo[] roundEvents = untriggeredEvents.ToArray();

            // Clearing after the snapshot means events triggered during dispatch wait for the next
            // frame instead of extending this one.
            untriggeredEvents.Clear();

            for (int j = 0; j < roundEvents.Length; j++)
            {
                for (int i = 0; i < scriptsCopy.Length; i++)
                {
                    if (scriptsCopy[i].gameObject.activeInHierarchy)
                    {
                        scriptsCopy[i].Event(roundEvents[j]);
                    }
                }
            }
        }

        public void TriggerEvent(ScriptEventInfo obj)
        {
            untriggeredEvents.Add(obj);
        }
    }
}
