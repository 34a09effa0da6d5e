/*
 * Sets the time of the stored transition from a linked number input on each call and returns it. A
 * missing input leaves the time as it was.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariablePageCurlSceneTransitionScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject inTime;
		public string inTimeOut = string.Empty;

		public TransitionVariable transition;

		public override TransitionVariable GetTransition (string outValue)
		{

			if(inTime != null)
			{
				transition.time = inTime.GetNumber (inTimeOut);
			}else{
				SendError("No Number found (VariablePageCurlSceneTransitionScriptObject)");
			}
			
			return transition;
		}
	}
}
