/*
 * Reads a node's position from inObject, either in its parent's space or in scene space, and
 * passes it through a ReaderUtils conversion before returning it. The requested key is ignored,
 * and any missing input gives a zero vector after an error.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableGetObjectPositionScriptObject : VariableScriptObject
	{
		/*__________________________________________________________
										CymeVex Plugin Inspector
		___________________________________________________________*/
		[Header ("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		
		public ScriptLocalWorldMode mode;

        public Transform sceneRoot;
		/*___________________________________________________________*/

		public VariableGetObjectPositionScriptObject ()
		{

		}

		/*____________________________
        GET VECTOR
        ____________________________*/
		public override Vector3 GetVector (string outValue)
		{
			if (inObject != null)
			{
				// The node is checked before use.
				TBNode myNode = inObject.GetObject(inObjectOut);

				if (myNode == null)
				{
					SendError("No Node found (VariableGetObjectPositionScriptObject)");
					return base.GetVector (outValue);
				}

				// Local uses the transform's localPosition, which is relative to the parent. World
				// passes the world position together with sceneRoot to the conversion.
				if (mode == ScriptLocalWorldMode.Local)
				{
					// Convert to TB units
					return ReaderUtils.ConvertPositionValueToTC(myNode.myTransform.localPosition);
				}
				else
				{
					return ReaderUtils.ConvertPositionValueToGlobalTC(myNode.myTransform.position, sceneRoot);
				}
			} 
			else 
			{
				SendError("No Node found (VariableGetObjectPositionScriptObject)");
			}

			return base.GetVector (outValue);
		}
	}
}
