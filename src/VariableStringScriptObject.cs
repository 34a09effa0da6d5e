/*
 * Wraps one assigned string variable. Reads return its value for any output name, writes store the
 * text after the base step, and reset makes the default the variable's original value and then
 * resets it.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableStringScriptObject : ConfigurableVariableScriptObject
	{
		public ScriptStringVariable stringVariable;
		public string defaultScriptValue = string.Empty;

		public override string GetString (string outValue)
		{
			//Ignore out value
			return stringVariable.value;
		}

		public override void SetString(string text)
		{
			//Input from script dialog (text/etc...)
			base.SetString (text);

			stringVariable.value = text;
		}

		public override void ResetToDefault()
		{
			base.ResetToDefault ();

			stringVariable.originalValue = defaultScriptValue;
			stringVariable.Reset ();
		}

	}
}
