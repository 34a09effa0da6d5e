/*
 * Logs a number from inValue after an optional prefix, with no separator between them. The flow
 * always continues, even when inValue is unset and nothing is logged.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionDebugLogNumberScriptObject : ActionScriptObject
	{

		[Header("In")]
		public ScriptObject inValue;
		public string inValueOut = string.Empty;
		public ScriptObject inPrefix;
		public string inPrefixOut = string.Empty;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inValue != null)
			{
				float value = inValue.GetNumber(inValueOut);
				string prefix = string.Empty;
				if(inPrefix != null)
				{
					prefix = inPrefix.GetString(inPrefixOut);
				}
				Debug.Log(prefix +value.ToString());
			}
			ExecuteGenericOutAction();
		}
	}
}
