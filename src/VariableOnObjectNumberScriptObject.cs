/*
 * Reads and writes a number variable stored on a node supplied by a linked script object. Each
 * access first gets the node, then finds the variable by uuid if one is set, or else by name in
 * the node's variable dictionary. Reads give 0 and writes are skipped when nothing is found. Reset
 * clears the uuid and restores the default name.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableOnObjectNumberScriptObject : ConfigurableVariableScriptObject
	{
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		public string defaultVariableName = string.Empty;

		public override float GetNumber (string outValue)
		{
			ScriptNumberVariable variable = GetVariable ();

			if(variable)
			{
				return variable.value;
			}else{
				return 0;
			}
		}

		public override void SetNumber(float number)
		{
			// The base step runs before the lookup, so it happens even when the node or variable
			// is missing.
			base.SetNumber (number);

			ScriptNumberVariable variable = GetVariable ();

			if(variable)
			{
				variable.value = number;
			}
		}

		/// <summary>
		/// The node is fetched again on every read and write, so it follows changes to the input; a
		/// missing input throws and a missing node sends an error.
		/// </summary>
		ScriptNumberVariable GetVariable()
		{
			TBNode tbNode = inObject.GetObject (inObjectOut);
			if(tbNode == null)
			{
				SendError("No Node found (VariableOnObjectNumberScriptObject)");
				return null;
			}

			if(variableUuid.NullOrEmptyOrWhiteSpaceOnly())
			{
				if(tbNode.variables.ContainsKey(variableName))
				{
					// An entry without a number component gives null here.
					return tbNode.variables[variableName].GetComponent<ScriptNumberVariable>();
				}
			}else{
				foreach(GameObject obj in tbNode.variables.Values)
				{
					// Non-number entries are skipped; the first with a matching uuid is returned.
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
