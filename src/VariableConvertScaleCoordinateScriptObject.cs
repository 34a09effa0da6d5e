/*
 * Converts a scale vector read from inValue between the UI root's space and a node's space. Both
 * modes first compute a per-axis ratio: the node's lossyScale divided by that of the nearest
 * UIRoot found by GetComponentInParent. Local divides the input by that ratio and World multiplies
 * by it. Both modes need a UIRoot on the node or one of its parents.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableConvertScaleCoordinateScriptObject : VariableScriptObject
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

		public VariableConvertScaleCoordinateScriptObject ()
		{
		
		}

		/*____________________________
        GET VECTOR
        ____________________________*/
		public override Vector3 GetVector (string outValue)
		{
			if (inObject != null) {
				TBNode myNode = inObject.GetObject(inObjectOut);
				if (myNode == null)
				{
					SendError("No Node found (VariableConvertScaleCoordinateScriptObject)");
					return base.GetVector (outValue);
				}
				Vector3 inScale = Vector3.zero;

				// A missing vector is reported and the conversion continues on a zero vector. That
				// yields zero unless Local mode falls back to one.
				if (inValue != null){
					inScale = inValue.GetVector(inValueOut);
				}
                else 
                {
					SendError("No Vector found (VariableConvertScaleCoordinateScriptObject)");
                }
				
                if (mode == ScriptLocalWorldMode.Local)
                {
                    // UIRoot scaling
                    UIRoot myRoot = myNode.GetComponentInParent<UIRoot>();
                    Transform myRootTransform = myRoot.transform;

                    Vector3 globalScale = myRootTransform.lossyScale;
                    Vector3 localScale = myNode.myTransform.lossyScale;

                    Vector3 rootScale;
                    // If any root axis is zero, the ratio falls back to one on all axes to avoid
                    // dividing by zero, and the input then passes through unchanged.
                    if (globalScale.x != 0 && globalScale.y != 0 && globalScale.z != 0)
                    {
                        // Example: root lossyScale (0.002, 0.002, 1) and node lossyScale (0.004,
                        // 0.002, 1) give a ratio of (2, 1, 1).
                        rootScale = new Vector3(localScale.x / globalScale.x, localScale.y / globalScale.y, localScale.z / globalScale.z);
                    }
                    else
                    {
                        rootScale = Vector3.one;
                    }

                    // Convert to UNITY units
                    if (rootScale.x != 0 && rootScale.y != 0 && rootScale.z != 0)
                    {
                        // Local mode divides, so with a ratio of (2, 1, 1), an input of (4, 4, 1)
                        // becomes (2, 4, 1).
                        return (new Vector3(inScale.x / rootScale.x, inScale.y / rootScale.y, inScale.z / rootScale.z));
                    }
                    else
                    {
                        // This is reached only when a node axis has zero lossyScale, which makes
                        // that ratio axis zero; one is returned on all axes instead of dividing.
                        return Vector3.one;
                    }
                }
                else
                {
                    // UIRoot scaling
                    UIRoot myRoot = myNode.GetComponentInParent<UIRoot>();
                    // World mode computes the same ratio and multiplies, so with a ratio of (2, 1,
                    // 1), an input of (4, 4, 1) becomes (8, 4, 1). A zero ratio axis just zeroes
                    // that component, so no guard is needed there.
                    Transform myRootTransform = myRoot.transform;

                    Vector3 globalScale = myRootTransform.lossyScale;
                    Vector3 localScale = myNode.myTransform.lossyScale;

                    Vector3 rootScale;
                    if (globalScale.x != 0 && globalScale.y != 0 && globalScale.z != 0)
                    {
                        rootScale = new Vector3(localScale.x / globalScale.x, localScale.y / globalScale.y, localScale.z / globalScale.z);
                    }
                    else
                    {
                        rootScale = Vector3.one;
                    }

                    // Convert to UNITY units
                    return (new Vector3(inScale.x * rootScale.x, inScale.y * rootScale.y, inScale.z * rootScale.z));
                }
            } 
			else 
			{
				SendError("No Node found (VariableConvertScaleCoordinateScriptObject)");
			}
	
			return base.GetVector (outValue);
		}
	}
}
