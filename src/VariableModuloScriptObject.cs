/*
 * Computes A modulo B from two linked number inputs: whole numbers for out_value and floats for
 * out_fvalue.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableModuloScriptObject : VariableScriptObject
	{

		[Header("In")]
		public ScriptObject inObjectA;
		public ScriptObject inObjectB;

		public string inObjectAOut = string.Empty;
		public string inObjectBOut = string.Empty;


		public override float GetNumber(string outValue)
		{
			// A missing input sends an error and counts as 0.
			float inValueA = 0;
			float inValueB = 0;
			if(inObjectA != null)
			{
				inValueA = inObjectA.GetNumber (inObjectAOut);
			}else{
				SendError("No Number A found (VariableModuloScriptObject)");
			}

			if(inObjectB != null)
			{
				inValueB = inObjectB.GetNumber (inObjectBOut);
			}
			else
			{
				SendError("No Number B found (VariableModuloScriptObject)");
			}

			// Both forms give NaN when B is 0 (for the integer form, when B rounds to 0).
			if (outValue == "out_value")
			{
				// Both inputs are rounded first, so 7.6 and 3.2 become 8 % 3 = 2. The C# remainder
				// keeps the sign of A, so -7 % 3 gives -1.
				int roundedB = Mathf.RoundToInt(inValueB);
				return roundedB == 0 ? float.NaN : Mathf.RoundToInt(inValueA) % roundedB;
			}
			else if (outValue == "out_fvalue")
				return inValueA % inValueB;

			// Any other output name falls through to the base result.
			return base.GetNumber(outValue);
		}
		
	}
}
