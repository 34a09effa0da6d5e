using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Turns an input rotation between world space and the node's local space.
	/// </summary>
	public class VariableConvertRotationCoordinateScriptObject : VariableScriptObject
	{
		/*__________________________________________________________
										CymeVex Plugin Inspector
		___________________________________________________________*/
		[Header ("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		
		public ScriptObject inValue;
		public string inValueOut = string.Empty;
		
		public ScriptLocalWorldMode mode;
		/*___________________________________________________________*/

		public VariableConvertRotationCoordinateScriptObject ()
		{

		}

		/*____________________________
        GET QUATERNION
        ____________________________*/
		public	override Quaternion GetQuaternion (string outValue)
		{
			if (inObject != null) 
			{
                TBNode myNode = inObject.GetObject(inObjectOut);
				if (myNode == null)
				{
					SendError("No Node found (VariableConvertRotationCoordinateScriptObject)");
					return base.GetQuaternion(outValue);
				}
				// A missing input rotation reports an error and falls back to identity.
				Quaternion inRotation = Quaternion.identity;
            
				if (inValue != null){
					inRotation = inValue.GetQuaternion(inValueOut);
				}
                else 
                {
					SendError("No Quaternion found (VariableConvertRotationCoordinateScriptObject)");
                }

                // Convert to UNITY units
                if (mode == ScriptLocalWorldMode.Local)
                {
                    // Local (world to local) applies the inverse of the node's rotation, undoing
                    // it. World (local to world) applies the node's rotation on the left.
                    return (Quaternion.Inverse(myNode.myTransform.rotation) * inRotation);
                }
                else
                {
                    return (myNode.myTransform.rotation * inRotation);
                }
			} 
			else 
			{
				SendError("No Node found (VariableConvertRotationCoordinateScriptObject)");
			}

            // Reached only with no node input, giving identity.
            return base.GetQuaternion(outValue);
        }
	}
}
