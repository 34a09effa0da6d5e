/*
 * Reads and writes a number variable that the project-level reader holds, finding it again on each
 * access. A directly assigned variable wins. Otherwise the lookup goes by uuid when one is set, or
 * else by name in the reader's variable dictionary. Reset clears the uuid and restores the default
 * name, so later lookups go by name.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableInProjectNumberScriptObject : ConfigurableVariableScriptObject
	{
		public string defaultVariableName = string.Empty;
		public MireVio reader;
		public ScriptNumberVariable numberVariable;

		public override float GetNumber (string outValue)
		{
			ScriptNumberVariable variable = GetVariable ();

			if(variable)
			{
				return variable.value;
			}else{
				// No variable found reads as 0.
				return 0;
			}
		}

		public override void SetNumber(float number)
		{
			// The base step runs first, even when no variable is found below.
			base.SetNumber (number);

			ScriptNumberVariable variable = GetVariable ();

			if(variable)
			{
				variable.value = number;
			}


		}

		public ScriptNumberVariable GetVariable()
		{
			//If it is assigned, just return it. There is no chance it will be localized.
			if(numberVariable)
				return numberVariable;

			if(variableUuid.NullOrEmptyOrWhiteSpaceOnly())
			{
				if(reader.variables.ContainsKey(variableName))
				{
					// An entry with no number component on it gives null here.
					return reader.variables[variableName].GetComponent<ScriptNumberVariable>();
				}
			}else{
				foreach(GameObject obj in reader.variables.Values)
				{
					// Entries without a number component are skipped; the first uuid match wins.
					ScriptNumberVariable variable = obj.GetComponent<ScriptNumberVariable>();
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
