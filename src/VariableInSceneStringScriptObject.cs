/*
 * Reads and writes a string variable kept on the assigned scene node, resolved again on every
 * access. A directly assigned variable takes priority. Without it, a set uuid is matched against
 * each of the node's variables, and an empty uuid means a lookup by name in the node's dictionary.
 * Reset clears the uuid and brings back the default name, so the next access goes by name.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableInSceneStringScriptObject : ConfigurableVariableScriptObject
	{
		public string defaultVariableName = string.Empty;
		public TBNode sceneVariableNode;
		public ScriptStringVariable stringVariable;

		public override string GetString (string outValue)
		{
			ScriptStringVariable variable = GetVariable ();

			if(variable)
			{
				return variable.value;
			}else{
				// A variable that cannot be found reads as an empty string.
				return string.Empty;
			}
		}

		public override void SetString (string text)
		{
			// The base step runs before the lookup, so it happens even when no variable resolves.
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

            if (variableUuid.NullOrEmptyOrWhiteSpaceOnly())
            {
                if (sceneVariableNode.variables.ContainsKey(variableName))
                {
                    // A named entry that has no string component gives null here.
                    return sceneVariableNode.variables[variableName].GetComponent<ScriptStringVariable>();
                }
            }
            else
            {
                foreach (GameObject obj in sceneVariableNode.variables.Values)
                {
                    // Objects without a string component are skipped, and the first uuid match is
                    // returned.
                    ScriptStringVariable variable = obj.GetComponent<ScriptStringVariable>();
                    if (variable)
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
