/*
 * Wraps one assigned number variable. Reads return its value whatever the output name, writes
 * store the number after the base step, and reset makes the default the variable's original value
 * and resets it.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableNumberScriptObject : ConfigurableVariableScriptObject
	{
		public ScriptNumberVariable numberVariable;
		public float defaultScriptValue;

		public override float GetNumber (string outValue)
		{
			//Ignore out value
			return numberVariable.value;
		}

		public override void SetNumber(float number)
		{
			//Number Script (0/1/...)
			base.SetNumber (number);

			numberVariable.value = number;
		}

		public override void ResetToDefault()
		{
			base.ResetToDefault ();
			numberVariable.originalValue = defaultScriptValue;
			numberVariable.Reset ();
		}

	}
}
