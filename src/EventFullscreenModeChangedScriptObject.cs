using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event fullscreen mode changed script object. 
	/// Send event that the fullscreen mode changed.
	/// </summary>
	public class EventFullscreenModeChangedScriptObject: EventScriptObject
	{
		[Header("Out")]
		/// <summary>
		/// outActionOn. 
		/// Will execute when this event is received and Fullscreen is on.
		/// </summary>
		public ActionScriptObject outActionOn;

		/// <summary>
		/// outActionOff. 
		/// Will execute when this event is received and Fullscreen is off.
		/// </summary>
		public ActionScriptObject outActionOff;

		/// <summary>
		/// Did receive event.
		/// Check if the event is supposed to be fired on this script.
		/// Does actions depending on event state.
		/// </summary>
		/// <param name="tigerEvent">event received.</param>
		public override void DidReceiveEvent(ScriptEventInfo tigerEvent)
		{
			// Unlike the other events this does not call base.DidReceiveEvent. Events of any other
			// type are ignored.
			if(tigerEvent is EventFullscreenModeChangeScriptInfo)
			{
				EventFullscreenModeChangeScriptInfo fullscreenEvent = (EventFullscreenModeChangeScriptInfo)tigerEvent;

				if(fullscreenEvent.isFullScreen)
				{
					ExecuteAction(outActionOn);
				}
				else
				{
					ExecuteAction(outActionOff);
				}
			}
		}
	}
}
