/*
 * Reads a node's rotation from inObject and returns it through ReaderUtils.ConvertQuaternionToTC,
 * with mode choosing between the rotation relative to the parent and the rotation in world space.
 * The requested key is ignored, and a missing input or node returns the identity rotation after an
 * error.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableGetObjectRotationScriptObject : VariableScriptObject
	{
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        [Header ("In")]
        public ScriptObject inObject;
        public string inObjectOut;

		public ScriptLocalWorldMode mode;
		/*___________________________________________________________*/

		public VariableGetObjectRotationScriptObject ()
		{

		}

		/*____________________________
        GET QUATERNION
        ____________________________*/
		public override Quaternion GetQuaternion (string outValue)
		{
			if (inObject != null) 
			{
				// The node is null-checked.
				TBNode myNode = inObject.GetObject(inObjectOut);
				if (myNode == null)
				{
					SendError("No Node found (VariableGetObjectRotationScriptObject)");
					return base.GetQuaternion(outValue);
				}

				// Local reads localRotation, which equals the world rotation for a node with no
				// parent. World reads rotation, which includes every parent's rotation.
				if (mode == ScriptLocalWorldMode.Local)
				{
					// Convert to TB units (degrees)
					return (ReaderUtils.ConvertQuaternionToTC(myNode.myTransform.localRotation));
				}
				else
				{
					return (ReaderUtils.ConvertQuaternionToTC(myNode.myTransform.rotation));
				}
			} 
			else 
			{
				SendError("No Node found (VariableGetObjectRotationScriptObject)");
			}
			
			return base.GetQuaternion(outValue);
		}
	}
}
