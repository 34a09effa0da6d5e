/*
 * Reads a vector from a linked script object on each call and returns the x, y or z component that
 * the output name selects.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableGetVector3ValuesScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject vector3;
		public string vector3out = string.Empty;

		public override float GetNumber (string outValue)
		{

			if(vector3 != null)
			{
				Vector3 outVector = vector3.GetVector(vector3out);

				switch(outValue)
				{
					case "out_xValue":
						return outVector.x;
					case "out_yValue":
						return outVector.y;
					case "out_zValue":
						return outVector.z;
				}

			}else{
				SendError ("No Vector found (VariableGetVector3ValuesScriptObject)");
			}
			// Unmatched output names and a missing input fall through to the base result.
			return base.GetNumber (outValue);
		}
	}
}
