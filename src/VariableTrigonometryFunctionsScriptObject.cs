using UnityEngine;

namespace WelreNia
{

    /// <summary>
    /// Trigonometry on one input in radians; an angle from ASin, ACos or ATan is given in radians
    /// for out_valueRad and converted to degrees for every other output.
    /// </summary>
    public class VariableTrigonometryFunctionsScriptObject : VariableScriptObject
	{


		[Header("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;

		public TrigonometryMode mode;
		public override float GetNumber(string outValue)
		{
			float inValue = 0;
			if(inObject != null)
			{
				inValue = inObject.GetNumber (inObjectOut);
			}else{
				SendError("No Number found (VariableTrigonometryFunctionsScriptObject)");
			}

			float outValueFloat = 0;
			switch(mode)
			{
				case TrigonometryMode.Sin:
					outValueFloat = Mathf.Sin (inValue);
					break;
				case TrigonometryMode.Cos:
					outValueFloat = Mathf.Cos (inValue);
					break;
				case TrigonometryMode.Tan:
					outValueFloat = Mathf.Tan (inValue);
					break;
				case TrigonometryMode.CoTan:
					// At 0 the division gives infinity; no exception is thrown.
					outValueFloat = 1 / Mathf.Tan (inValue);
					break;
				case TrigonometryMode.ASin:
					// Inputs outside -1..1 give NaN for ASin and ACos.
					outValueFloat = Mathf.Asin (inValue);
					break;
				case TrigonometryMode.ACos:
					outValueFloat = Mathf.Acos (inValue);
					break;
				case TrigonometryMode.ATan:
					outValueFloat = Mathf.Atan (inValue);
					break;
				case TrigonometryMode.Sec:
					outValueFloat = 1 / Mathf.Cos (inValue);
					break;
				case TrigonometryMode.CoSec:
					outValueFloat = 1 / Mathf.Sin (inValue);
					break;
			}
			if(outValue == "out_valueRad" || (mode != TrigonometryMode.ASin && mode != TrigonometryMode.ACos && mode != TrigonometryMode.ATan))
			{
				return outValueFloat;
			}else{
				// Only the inverse functions give an angle; the other modes give a ratio.
				return outValueFloat * Mathf.Rad2Deg;
			}
		}
		
	}
}
