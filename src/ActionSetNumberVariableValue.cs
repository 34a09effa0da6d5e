using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action set number variable value. 
	/// Allow an action to be executed to set the new value of a number variable.
	/// </summary>
	public class ActionSetNumberVariableValue : ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// Variable to be changed.
		/// </summary>
		public ScriptObject inVariableReference;
		/// <summary>
		/// New value of the number variable.
		/// </summary>
		public ScriptObject inVariableNewValue;

        /// <summary>
        /// Variable reference's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inVariableReferenceOut = string.Empty;

        /// <summary>
        /// New variable value's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inVariableNewValueOut = string.Empty;

        /// <summary>
        /// Execute this Action.
        /// Set the new value to the number variable.
        /// </summary>
        public override void ExecuteAction()
		{
			base.ExecuteAction();

			if (inVariableReference != null)
			{
				// If the reference is not a ConfigurableVariableScriptObject nothing is set and no
				// error is sent, but the chain still goes on.
				if (inVariableReference is ConfigurableVariableScriptObject)
				{
					ConfigurableVariableScriptObject variableObject = (ConfigurableVariableScriptObject)inVariableReference;

					if (inVariableNewValue != null)
					{
						variableObject.SetNumber(inVariableNewValue.GetNumber (inVariableNewValueOut));
					}
					else
					{
						SendError("No Value found (ActionSetNumberVariableValue)");
					}
				}
				// Runs even when the value input was missing and an error was sent.
				ExecuteGenericOutAction ();
			}
			else
			{
				SendError("No Variable found (ActionSetNumberVariableValue)");
			}
		}
	}
}
