/*
 * Builds a rotation from three linked number inputs read as Euler angles in degrees. An unlinked
 * axis counts as 0 and sends no error.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableQuaternionFromEulerScriptObject : VariableScriptObject 
	{

		[Header("In")]

		public ScriptObject x;
		public string xOut;

		public ScriptObject y;
		public string yOut;

		public ScriptObject z;
		public string zOut;

		public override Quaternion GetQuaternion(string outValue)
		{
			Quaternion newQuaternion = Quaternion.identity;
			float xValue = 0;
			float yValue = 0;
			float zValue = 0;
			if(x != null)
			{
				xValue = x.GetNumber (xOut);
			} 
			
			if(y != null)
			{
				yValue = y.GetNumber (yOut);
			}

			if(z != null)
			{
				zValue = z.GetNumber (zOut);
			}
			
			// Setting eulerAngles replaces the identity rotation; Unity applies the z rotation,
			// then x, then y.
			newQuaternion.eulerAngles = new Vector3 (xValue, yValue, zValue);
			
			return newQuaternion;
		}
		
	}
}
