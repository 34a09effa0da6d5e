/*
 * Reads and writes a string variable stored on a node that a linked script object supplies. Each
 * access gets the node again, then matches the uuid when one is set, or otherwise looks up the
 * name in the node's variable dictionary. An unresolved variable reads as an empty string and
 * ignores writes.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableOnObjectStringScriptObject : ConfigurableVariableScriptObject
	{
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		public string defaultVariableName = string.Empty;

		public override string GetString (string outValue)
		{
			ScriptStringVariable variable = GetVariable ();

			if(variable)
			{
				return variable.value;
			}else{
				return string.Empty;
			}
		}

		public override void SetString (string text)
		{
			// The base step runs even if the lookup below fails.
			base.SetString (text);

			ScriptStringVariable variable = GetVariable ();

			if(variable)
			{
				variable.value = text;
			}


		}

		ScriptStringVariable GetVariable()
		{
			// Taking the node from the input on each call means a change of input applies at once.
			// When no node comes back, an error is sent.
			TBNode tbNode = inObject.GetObject (inObjectOut);
			if(tbNode == null)
			{
				SendError("No Node found (VariableOnObjectStringScriptObject)");
				return null;
			}

			if(variableUuid.NullOrEmptyOrWhiteSpaceOnly())
			{
				if(tbNode.variables.ContainsKey(variableName))
				{
					// A named entry with no string component gives null.
					return tbNode.variables[variableName].GetComponent<ScriptStringVariable>();
				}
			}else{
				foreach(GameObject obj in tbNode.variables.Values)
				{
					// Only string variables are compared, and the first uuid match is returned.
					ScriptStringVariable variable = obj.GetComponent<ScriptStringVariable>();
					if(variable)
                    {
                        if (variable.uuid == variableUuid)
                            return variable;
                    }
				}
			}
			return null;
		}

		public override void ResetToDefault()
		{
			// Clearing the uuid makes later lookups go by the restored default name.
			base.ResetToDefault ();

			variableUuid = string.Empty;
			variableName = defaultVariableName;
		}
	}
}
