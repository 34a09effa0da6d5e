/*
 * Runs the base action step, then passes control straight to the generic out action.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionCombineInFlowScriptObject : ActionScriptObject
	{

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			ExecuteGenericOutAction();
		}
	}
}
