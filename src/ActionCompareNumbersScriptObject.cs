/*
 * Compares two numbers read from other script nodes and continues along outTrue or outFalse. A
 * missing A or B input reports an error and runs neither branch. An unset branch output is skipped
 * silently.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionCompareNumbersScriptObject : ActionScriptObject
	{

		[Header("In")]
		public ScriptObject inA;
		public string inAOut = string.Empty;
		public ScriptObject inB;
		public string inBOut = string.Empty;
		public CompareNumberMode mode;

		[Header("Out")]
		public ActionScriptObject outTrue;
		public ActionScriptObject outFalse;

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(inA != null)
			{
				float a = inA.GetNumber(inAOut);
				if(inB != null)
				{
					float b = inB.GetNumber(inBOut);
					bool isTrue = false;
					// Floats are compared exactly, so values that differ only by rounding count as
					// unequal. A mode outside the listed cases leaves isTrue false and leads to
					// outFalse.
					switch(this.mode)
					{
					case CompareNumberMode.AEqualsB:
						isTrue = (a == b)? true:false;
						break;
					case CompareNumberMode.ANotEqualsB:
						isTrue = (a != b)? true:false;
						break;
					case CompareNumberMode.ABiggerB:
						isTrue = (a > b)? true:false;
						break;
					case CompareNumberMode.ABiggerEqualsB:
						isTrue = (a >= b)? true:false;
						break;
					case CompareNumberMode.ASmallerB:
						isTrue = (a < b)? true:false;
						break;
					case CompareNumberMode.ASmallerEqualsB:
						isTrue = (a <= b)? true:false;
						break;
					}

					// isTrue selects exactly one branch, and that branch runs only if it is
					// assigned.
					if(isTrue)
					{
						if(outTrue)
						{
							outTrue.ExecuteAction();
						}
					}
					else
					{
						if(outFalse)
						{
							outFalse.ExecuteAction();
						}
					}
				}
				else
				{
					SendError("No Number in B slot (ActionCompareNumbersScriptObject)");
				}
			}
			else
			{
				SendError("No Number in A slot (ActionCompareNumbersScriptObject)");
			}
		}
	}
}
