using UnityEngine;

namespace WelreNia
{

    /// <summary>
    /// Remainder of A by B; out_value rounds both first, so 7.6 % 3.2 becomes 8 % 3 = 2.
    /// </summary>
    public class VariableModuloScriptObject : VariableScriptObject
	{

		[Header("In")]
		public ScriptObject inObjectA;
		public ScriptObject inObjectB;

		public string inObjectAOut = string.Empty;
		public string inObjectBOut = string.Empty;


		public override float GetNumber(string outValue)
		{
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

			// The integer form throws DivideByZeroException when B rounds to 0; the float form
			// gives NaN.
			if (outValue == "out_value")
				return Mathf.RoundToInt(inValueA) % Mathf.RoundToInt(inValueB);
			else if (outValue == "out_fvalue")
				return inValueA % inValueB;

			return base.GetNumber(outValue);
		}
		
	}
}
