/*
 * Applies one unary math operation, chosen by mode, to a number read from a linked script object.
 * The output name is not used.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableMathFunctionsScriptObject : VariableScriptObject
	{

		[Header("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;

		public MathMode mode;
		public override float GetNumber(string outValue)
		{
			// With no input, an error is sent and the operation runs on 0.
			float inValue = 0;
			if(inObject != null)
			{
				inValue = inObject.GetNumber (inObjectOut);
			}else{
				SendError("No Number found (VariableMathFunctionsScriptObject)");
			}

			// A mode that no case handles gives 0.
			float outValueFloat = 0;
			switch(mode)
			{
				case MathMode.Floor:
					outValueFloat = Mathf.Floor (inValue);
					break;
				case MathMode.Ceiling:
					outValueFloat = Mathf.Ceil (inValue);
					break;
				case MathMode.Round:
					outValueFloat = Mathf.Round (inValue);
					break;
				case MathMode.Abs:
					outValueFloat = Mathf.Abs (inValue);
					break;
				case MathMode.Invert:
					outValueFloat = -inValue;
					break;
				case MathMode.Square:
					outValueFloat = Mathf.Pow (inValue, 2);
					break;
				case MathMode.Cube:
					outValueFloat = Mathf.Pow (inValue, 3);
					break;
				case MathMode.SquareRoot:
					// A negative input gives 0 instead of NaN.
					if(inValue >= 0)
						outValueFloat = Mathf.Sqrt (inValue);
					break;
				case MathMode.CubeRoot:
					// The sign is taken out and put back, so -8 gives about -2 rather than NaN.
					if(inValue >= 0)
						outValueFloat = Mathf.Pow (inValue, 0.33333334f);
					else
						outValueFloat= -Mathf.Pow (-inValue, 0.33333334f);
					break;
			}

			return outValueFloat;
		}
		
	}
}
