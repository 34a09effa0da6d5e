/*
 * Joins two strings read from inObjectA and inObjectB with their configured keys, A first, and
 * ignores the requested key. For example, "Hello, " and "world" give "Hello, world".
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableAddStringsScriptObject : VariableScriptObject
	{
		/*__________________________________________________________
										CymeVex Plugin Inspector
		___________________________________________________________*/
		[Header ("In")]
		public ScriptObject inObjectA;
		public ScriptObject inObjectB;
		public string inObjectAOut = string.Empty;
		public string inObjectBOut = string.Empty;
		/*___________________________________________________________*/

		public VariableAddStringsScriptObject ()
		{

		}

		/*____________________________
        GET STRING
        ____________________________*/
		public	override string GetString (string outValue)
		{
			// Null comprobation: Always there are a value
			string valueA = string.Empty;
			
			if (inObjectA != null) 
			{
				valueA = inObjectA.GetString(inObjectAOut);
			}
			else 
			{
				// A missing input is reported and treated as empty, so the other input still comes
				// through. If both are missing, the result is an empty string and two errors are
				// reported.
				SendError("No Value A found (VariableAddStringsScriptObject)");
			}
			
			string valueB = string.Empty;

			if (inObjectB != null) 
			{
				valueB = inObjectB.GetString(inObjectBOut);
			}
			else 
			{
				SendError("No Value B found (VariableAddStringsScriptObject)");
			}
			
			return (valueA + valueB);
		}
	}
}
