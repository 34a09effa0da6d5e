/*
 * Returns the configured transition after writing the number read from inTime into its time field.
 * The same TransitionVariable instance is returned and changed on every call. With inTime missing,
 * the error is reported and the transition keeps its previous time.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableFadeSceneTransitionScriptObject : VariableScriptObject
	{
		/*__________________________________________________________
							CymeVex Plugin Inspector
		___________________________________________________________*/
		[Header ("In")]
		public ScriptObject inTime;
		public string inTimeOut = string.Empty;

		public TransitionVariable transition;
		/*___________________________________________________________*/

		public VariableFadeSceneTransitionScriptObject ()
		{

		}

		/*____________________________
        GET TRANSITION
        ____________________________*/
		public override TransitionVariable GetTransition (string outValue)
		{
			if (inTime != null)
			{
				transition.time = inTime.GetNumber(inTimeOut);
			} 
			else 
			{
				SendError("No Number found (VariableFadeSceneTransitionScriptObject)");
			}

			return transition;
		}
	}
}
