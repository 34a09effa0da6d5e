/*
 * Keeps a tag as text in one assigned string variable. Every output name reads its value, writes
 * store the text after the base step, and reset sets the default as the original value before
 * resetting the variable.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableTagScriptObject : ConfigurableVariableScriptObject
	{
		public ScriptStringVariable tagVariable;
		public string defaultScriptValue = string.Empty;

		public override string GetString (string outValue)
		{
			//Ignore out value
			return tagVariable.value;
		}

		public override void SetString(string text)
		{
			//Input from script dialog (text/etc...)
			base.SetString (text);

			tagVariable.value = text;
		}

		public override void ResetToDefault()
		{
			base.ResetToDefault ();
            tagVariable.originalValue = defaultScriptValue;
			tagVariable.Reset ();
		}

	}
}
