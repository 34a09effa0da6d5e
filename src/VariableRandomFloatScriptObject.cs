/*
 * Returns a new random float between two linked number inputs on each call, so repeated reads
 * differ.
 */
using UnityEngine;

namespace WelreNia
{

    public class VariableRandomFloatScriptObject : VariableScriptObject
	{


		[Header("In")]
		public ScriptObject inObjectA;
		public ScriptObject inObjectB;

		public string inObjectAOut = string.Empty;
		public string inObjectBOut = string.Empty;


		public override float GetNumber(string outValue)
		{
			// A missing input sends an error and counts as 0, so two missing inputs always give 0.
			float inValueA = 0;
			float inValueB = 0;
			if(inObjectA != null)
			{
				inValueA = inObjectA.GetNumber (inObjectAOut);
			}else{
				SendError("No Number A found (VariableRandomFloatScriptObject)");
			}

			if(inObjectB != null)
			{
				inValueB = inObjectB.GetNumber (inObjectBOut);
			}
			else
			{
				SendError("No Number B found (VariableRandomFloatScriptObject)");
			}

			// Unity's float overload can return either bound; A 2 and B 5 give values from 2 to 5.
			float value = Random.Range(inValueA, inValueB);

			return value;
		}
		
	}
}
