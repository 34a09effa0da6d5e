using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Event script object.
    /// To be used as a base reference to ScriptObject that are event.
    /// Event are some type of event that does action when the event happens.
	/// </summary>
	public class EventScriptObject: ScriptObject
	{
		/// <summary>
		/// Was Fired.
		/// </summary>
		public bool wasFired = false;

		/// <summary>
		/// Did receive event.
		/// To overrided in the childs.
		/// </summary>
		/// <param name="tigerEvent">event received.</param>
		public virtual void DidReceiveEvent(ScriptEventInfo tigerEvent)
		{

		}

		/// <summary>
		/// Did enter frame. To be overrided in the childs.
		/// </summary>
		/// <param name="deltaTime">Delta time.</param>
		public virtual void DidEnterFrame(float deltaTime)
		{

		}

		/// <summary>
		/// Execute action.
		/// Execute the action and set the wasFired variable to true.
		/// </summary>
		/// <param name="action">action to be executed.</param>
		protected bool ExecuteAction(ActionScriptObject action)
		{
			// Set before the null check, so it is true even when no action is linked.
			wasFired = true;

			if(action != null)
			{
				action.ExecuteAction ();
				return true;
			}

			// False means no action was linked. None of the callers shown here read this result.
			return false;
		}
	}
}
