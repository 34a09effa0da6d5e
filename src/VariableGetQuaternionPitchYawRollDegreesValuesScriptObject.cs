/*
 * Passes a quaternion from a linked script object through unchanged, or splits it into Euler
 * angles for number outputs. Both reads fetch the quaternion again on each call, and a missing
 * input sends an error before the fallback.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableGetQuaternionPitchYawRollDegreesValuesScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject quaternion;
		public string quaternionOut = string.Empty;

		public override Quaternion GetQuaternion(string outValue)
		{
			if(quaternion != null)
			{
				return quaternion.GetQuaternion(quaternionOut);
			}else{
				SendError ("No Quaternion found (VariableGetQuaternionPitchYawRollDegreesValuesScriptObject)");
			}
			return base.GetQuaternion (outValue);
		}

		public override float GetNumber (string outValue)
		{
			if(quaternion != null)
			{
				// Unity gives each Euler component in degrees from 0 up to 360, so a pitch of -30
				// reads as 330.
				Vector3 outVector = quaternion.GetQuaternion(quaternionOut).eulerAngles;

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
				SendError ("No Quaternion found (VariableGetQuaternionPitchYawRollDegreesValuesScriptObject)");
			}
			// Output names that match no case and a missing input both give 0.
			return 0;
		}
	}
}
