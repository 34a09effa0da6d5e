/*
 * Reads a node's scale from inObject. Local returns the transform's localScale unchanged. World
 * returns the node's lossyScale divided per axis by that of the nearest UIRoot at or above it, so
 * a node at the root's scale reads as one. A missing input, node or UIRoot gives a zero vector
 * after an error.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableGetObjectScaleScriptObject : VariableScriptObject
	{
		/*__________________________________________________________
										CymeVex Plugin Inspector
		___________________________________________________________*/
		[Header ("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		
		public ScriptLocalWorldMode mode;
		/*___________________________________________________________*/

		public VariableGetObjectScaleScriptObject ()
		{

		}

		/*____________________________
        GET VECTOR
        ____________________________*/
		public override Vector3 GetVector (string outValue)
		{
			if (inObject != null) 
			{
				TBNode myNode = inObject.GetObject(inObjectOut);
				if (myNode == null)
				{
					SendError("No Node found (VariableGetObjectScaleScriptObject)");
					return base.GetVector (outValue);
				}

                if (mode == ScriptLocalWorldMode.Local)
                {
                    return myNode.myTransform.localScale;
                }
                else
                {
                    // UIRoot scaling
                    UIRoot myRoot = myNode.GetComponentInParent<UIRoot>();
                    // Without a UIRoot there is no reference scale, so the error is reported and a
                    // zero vector returned.
                    if (myRoot == null)
                    {
                        SendError("No UIRoot found (VariableGetObjectScaleScriptObject)");
                        return base.GetVector (outValue);
                    }
                    Transform myRootTransform = myRoot.transform;

                    Vector3 globalScale = myRootTransform.lossyScale;
                    Vector3 localScale = myNode.myTransform.lossyScale;

                    // Convert to UNITY units
                    if (globalScale.x != 0 && globalScale.y != 0 && globalScale.z != 0)
                    {
                        // Example: root lossyScale (0.002, 0.002, 1) and node lossyScale (0.001,
                        // 0.004, 1) give (0.5, 2, 1). A zero root axis returns one on all axes
                        // instead of dividing.
                        return (new Vector3(localScale.x / globalScale.x, localScale.y / globalScale.y, localScale.z / globalScale.z));
                    }
                    else
                    {
                        return Vector3.one;
                    }
                }
            } 
			else 
			{
				SendError("No Node found (VariableGetObjectScaleScriptObject)");
			}
			
			return base.GetVector (outValue);
		}
	}
}
