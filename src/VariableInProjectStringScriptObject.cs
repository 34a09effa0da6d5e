/*
 * Reads and writes a string variable that the project-level reader holds, looked up again on each
 * access. An assigned variable is used as is. Otherwise a set uuid is matched across all of the
 * reader's variables, and without one the name is looked up in its dictionary. Reset empties the
 * uuid and puts back the default name.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableInProjectStringScriptObject : ConfigurableVariableScriptObject
	{
		public string defaultVariableName = string.Empty;
		public MireVio reader;
		public ScriptStringVariable stringVariable;

		public override string GetString (string outValue)
		{
			ScriptStringVariable variable = GetVariable ();

			if(variable)
			{
				return variable.value;
			}else{
				// No variable found reads as an empty string.
				return string.Empty;
			}
		}

		public override void SetString (string text)
		{
			// The base step runs before the lookup, so it still happens when nothing is found.
			base.SetString (text);

			ScriptStringVariable variable = GetVariable ();

			if(variable)
			{
				variable.value = text;
			}
		}

		public ScriptStringVariable GetVariable()
		{
			//If it is assigned, just return it. There is no chance it will be localized.
            if (stringVariable)
            {
                return stringVariable;
            }

			if(variableUuid.NullOrEmptyOrWhiteSpaceOnly())
			{
				if(reader.variables.ContainsKey(variableName))
				{
					// If the named entry has no string component, the result is null and the write
					// is skipped.
					return reader.variables[variableName].GetComponent<ScriptStringVariable>();
				}
			}else{
				foreach(GameObject obj in reader.variables.Values)
				{
					// Only objects that carry a string component are compared; the first with the
					// uuid is returned.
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
			base.ResetToDefault ();

			variableUuid = string.Empty;
			variableName = defaultVariableName;
		}
	}
}
