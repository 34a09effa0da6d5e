/*
 * Reads and writes a number variable kept on the assigned scene node, finding it again each time.
 * An assigned variable is returned at once. Otherwise the uuid, when set, is compared with each of
 * the node's variables, and without one the name is looked up in the node's dictionary. Reset
 * drops the uuid and restores the default name.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableInSceneNumberScriptObject : ConfigurableVariableScriptObject
	{

		public string defaultVariableName = string.Empty;
		public TBNode sceneVariableNode;
		public ScriptNumberVariable numberVariable;

		public override float GetNumber (string outValue)
		{
			ScriptNumberVariable variable = GetVariable ();

			if(variable)
			{
				return variable.value;
			}else{
				// A variable that cannot be found reads as 0.
				return 0;
			}
		}

		public override void SetNumber(float number)
		{
			// The base step runs first, whether or not a variable is found.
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
				if(sceneVariableNode.variables.ContainsKey(variableName))
				{
					// An entry without a number component gives null, so a write is skipped.
					return sceneVariableNode.variables[variableName].GetComponent<ScriptNumberVariable>();
				}
			}else{
				foreach(GameObject obj in sceneVariableNode.variables.Values)
				{
					// Non-number entries are passed over; the first whose uuid matches is
					// returned.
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
