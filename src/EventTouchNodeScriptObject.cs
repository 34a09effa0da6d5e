/*
 * Reacts to touch events aimed at one node. When an event names the node resolved from inObject
 * and its mode matches the configured mode, it records times and positions and then runs the
 * begin, hold or release action. That state persists between events, so actions can read the
 * touched node, elapsed times and movement through GetObject, GetNumber and GetVector.
 */
using UnityEngine;


namespace WelreNia
{
	public class EventTouchNodeScriptObject : EventScriptObject
	{
		/*__________________________________________________________
										CymeVex Plugin Inspector
		___________________________________________________________*/
		[Header ("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;

		[Header ("Out")]
		public ActionScriptObject outActionTouchBegin;
		public ActionScriptObject outActionTouchHold;
		public ActionScriptObject outActionTouchRelease;
		
		public ScriptEventTouchNodeModeType mode;
		/*___________________________________________________________*/
	   
		private TBNode touchedNode;				
		private Vector3 startPosition, currentPosition;
		private float startTime, previousTime, currentTime;

		public EventTouchNodeScriptObject ()
		{

		}

		/*____________________________
        EVENT RECIVER
        ____________________________*/
        public override void DidReceiveEvent(ScriptEventInfo tigerEvent) 
        {
			base.DidReceiveEvent(tigerEvent);

			if (tigerEvent is EventTouchNodeScriptInfo)
			{
				if (inObject != null) 
				{
					// The node is resolved again on every event, so a changing input is followed.
					// A missing node skips the event without any error.
					TBNode myObject = inObject.GetObject(inObjectOut);
					if (myObject) 
					{
						EventTouchNodeScriptInfo touchEvent = (EventTouchNodeScriptInfo) tigerEvent;
						if (touchEvent.node == myObject) 
						{
							// This is set whenever the node matches, even when the mode then
							// differs, so GetObject returns the node from the first matching event
							// onwards.
							touchedNode = myObject;

							if (touchEvent.mode == mode) 
							{
								switch (touchEvent.type) 
								{
								case ScriptEventTouchType.Begin:
									startTime = Time.time;
									previousTime = Time.time;
									currentTime = Time.time;

									startPosition = touchEvent.position;
									currentPosition = touchEvent.position;

									ExecuteAction(outActionTouchBegin);
									break;
								case ScriptEventTouchType.Moved:
									previousTime = currentTime;
									currentTime = Time.time;

									currentPosition = touchEvent.position;

									ExecuteAction(outActionTouchHold);
									break;
								case ScriptEventTouchType.Ended:
									previousTime = currentTime;
									currentTime = Time.time;

									currentPosition = touchEvent.position;

									ExecuteAction(outActionTouchRelease);
									break;
								}
							}
							// This runs after the action, so while the action executes, the delta
							// from GetVector is the movement since the previous event. Afterwards
							// the delta reads zero until the next Moved or Ended event.
							startPosition = currentPosition;
						}
					}
				}
				else 
				{
					SendError("No Node found (EventTouchNodeScriptObject)");
				}
			}
		}

		/*____________________________
        GET OBJECT
        ____________________________*/
		public override TBNode GetObject (string outValue)
		{
			return touchedNode;
		}

		/*____________________________
        GET NUMBER
        ____________________________*/
		public override float GetNumber (string outValue)
		{
			// Example: Begin at 2.0 s, then Moved at 2.5 and 2.7, gives 0.7 for out_timeFromBegin
			// and 0.2 for any other key.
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
			if (outValue == "out_touchLocalPosition") 
			{
				return currentPosition;
			} 
			else 
			{
				return currentPosition - startPosition;
			}
		}
	}
}
