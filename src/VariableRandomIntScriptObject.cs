/*
 * Returns a random whole number between two linked inputs, with both ends possible, as a float.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableRandomIntScriptObject : VariableScriptObject
	{


		[Header("In")]
		public ScriptObject inObjectA;
		public ScriptObject inObjectB;

		public string inObjectAOut = string.Empty;
		public string inObjectBOut = string.Empty;


		public override float GetNumber(string outValue)
		{
			int inValueA = 0;
			int inValueB = 0;
			if(inObjectA != null)
			{
				// The cast drops the fraction toward zero, so 2.9 becomes 2 and -2.9 becomes -2.
				inValueA = (int)inObjectA.GetNumber (inObjectAOut);
			}else{
				SendError("No Number A found (VariableRandomIntScriptObject)");
			}

			if(inObjectB != null)
			{
				inValueB = (int)inObjectB.GetNumber (inObjectBOut);
			}
			else
			{
				SendError("No Number B found (VariableRandomIntScriptObject)");
			}


			// Unity's int overload leaves out the maximum, so adding 1 makes B reachable: A 1 and
			// B 6 give 1 to 6.
			float value = Random.Range(inValueA, inValueB + 1);

			return value;
		}
		
	}
}
