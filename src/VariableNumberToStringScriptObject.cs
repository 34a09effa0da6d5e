/*
 * Turns a number from a linked input into text using the N format with mode as the number of
 * decimals. It adds group separators under the current culture, so mode 2 turns 1234.5 into
 * 1,234.50 for English.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableNumberToStringScriptObject : VariableScriptObject
	{

		[Header("In")]
		public ScriptObject inNumber;
		public string inNumberOut = string.Empty;

		public int mode;

		public override string GetString(string outValue)
		{
			float inValue = 0;
			if(inNumber != null)
			{
				inValue = inNumber.GetNumber (inNumberOut);
			}else{
				SendError("No Number found (VariableNumberToStringScriptObject)");
			}

			return inValue.ToString("N"+mode.ToString());
		}
		
	}
}
