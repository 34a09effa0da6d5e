/*
 * Returns the distance between two vectors read from other script objects under their own output
 * names, and ignores outValue. A missing input logs a message and counts as the zero vector. For
 * example, with only B = (3, 4, 0) set, the result is 5.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableVector3DistanceScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject inVec3A;
		public ScriptObject inVec3B;

		public string inVec3AOut = string.Empty;
		public string inVec3BOut = string.Empty;

		public override float GetNumber(string outValue)
		{
			Vector3 vecA = Vector3.zero;
			Vector3 vecB = Vector3.zero;

			if (inVec3A != null)
			{
				vecA = inVec3A.GetVector(inVec3AOut);
			}
			else
			{
				Debug.Log("No Vector A found (VariableVector3DistanceScriptObject)");
			}

			if (inVec3B != null)
			{
				vecB = inVec3B.GetVector(inVec3BOut);
			}
			else
			{
				Debug.Log("No Vector B found (VariableVector3DistanceScriptObject)");
			}

			return Vector3.Distance(vecA, vecB);
		}
	}
}
