using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event scene start script object. 
	/// Send event that the scene started.
	/// </summary>
	public class EventSceneStartScriptObject : EventScriptObject
	{
		[Header("Out")]
		/// <summary>
		/// out action.
		/// Will execute when this event is received and is the correct type of event.
		/// </summary>
		public ActionScriptObject outAction;

		/// <summary>
		/// Did receive event.
		/// Check if the event is supposed to be fired on this script.
		/// Does actions.
		/// </summary>
		/// <param name="tigerEvent">event received.</param>
		public override void DidReceiveEvent(ScriptEventInfo tigerEvent)
		{
			base.DidReceiveEvent(tigerEvent);
			// Events of any other type are ignored.
			if(tigerEvent is EventSceneStartScriptInfo)
			{
				ExecuteAction(outAction);
			}
		}
	}
}
