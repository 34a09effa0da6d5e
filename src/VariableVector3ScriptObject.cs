/*
 * Builds a vector from three number sources, each read with its own output name, and ignores
 * outValue. A missing source gives 0 for its axis, e.g. only y returning 2 gives (0, 2, 0).
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableVector3ScriptObject : VariableScriptObject
	{
		[Header("In")]
		public ScriptObject x;
		public ScriptObject y;
		public ScriptObject z;

		public string xOut = string.Empty;

		public string yOut = string.Empty;

		public string zOut = string.Empty;

		public override Vector3 GetVector(string outValue)
		{
			float xVal = x != null ? x.GetNumber(xOut) : 0f;
			float yVal = y != null ? y.GetNumber(yOut) : 0f;
			float zVal = z != null ? z.GetNumber(zOut) : 0f;

			return new Vector3(xVal, yVal, zVal);
		}
	}
}
