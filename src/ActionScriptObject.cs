using System;

using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action script object.
	/// To be used as a base reference to ScriptObject that are action.
	/// Action does actions.
	/// </summary>
	public class ActionScriptObject: ScriptObject
	{
		/// <summary>
		/// Was Fired.
		/// </summary>
		public bool wasFired = false;

		[Header("Out")]
		/// <summary>
		/// Generic Out Action.
		/// This action will be executed once the action script finished the execution of his step.
		/// </summary>
		public ActionScriptObject genericOutAction;

		/// <summary>
		/// Execute Generic Out Action.
		/// Execute the genericOutAction.
		/// Should be call once the action did its action in order to execute the next action.
		/// </summary>
		public virtual void ExecuteGenericOutAction()
		{
			// With no genericOutAction linked the chain simply ends here.
			if(genericOutAction)
			{
				genericOutAction.ExecuteAction ();
			}
		}

		/// <summary>
		/// Execute Action.
		/// Execute the action. To be overrided in the childs.
		/// Set the wasFired variable to true.
		/// </summary>
		public virtual void ExecuteAction()
		{
			// Set whenever a subclass calls the base method, which every action shown here does
			// first, whether it then succeeds or not.
			wasFired = true;
		}
	}
}
