/*
 * Converts a position vector read from inValue into coordinates relative to a node read from
 * inObject. The vector first passes through ReaderUtils.ConvertPositionValueToUnity. Depending on
 * mode, it is then placed under sceneRoot and expressed in the node's local space, or handed to
 * the node's GetTCGlobalPosition.
 */
using UnityEngine;

namespace WelreNia
{
	public class VariableConvertPositionCoordinateScriptObject : VariableScriptObject
	{
		[Header ("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		
		public ScriptObject inValue;
		public string inValueOut = string.Empty;
		
		public ScriptLocalWorldMode mode;

        public bool is3DScene = false;

        public Transform sceneRoot;

		public VariableConvertPositionCoordinateScriptObject ()
		{
		
		}

		/*____________________________
        GET VECTOR
        ____________________________*/
		public override Vector3 GetVector (string outValue)
		{
			// The node result is checked before use.
			if (inObject != null) {
				TBNode myNode = inObject.GetObject(inObjectOut);
				if (myNode == null)
				{
					SendError("No Node found (VariableConvertPositionCoordinateScriptObject)");
					return base.GetVector (outValue);
				}
				Vector3 inPosition = Vector3.zero;
			
				// A missing vector is reported, but conversion still runs on a zero vector.
				if (inValue != null){
					inPosition = inValue.GetVector(inValueOut);
				} else {
					SendError("No Vector found (VariableConvertPositionCoordinateScriptObject)");
				}
				
				// Convert to UNITY units
				Vector3 position3D = ReaderUtils.ConvertPositionValueToUnity(inPosition);

                if (mode == ScriptLocalWorldMode.Local)
                {
                    // Local mode needs sceneRoot assigned, because TransformPoint maps the
                    // converted value from sceneRoot space into world space before the
                    // node-relative conversion.
                    return ReaderUtils.ConvertPositionValueToLocalTC(sceneRoot.TransformPoint(position3D), myNode.myTransform);
                }
                else
                {
                    return myNode.GetTCGlobalPosition(position3D);
                }
            } 
			else 
			{
				SendError("No Node found (VariableConvertPositionCoordinateScriptObject)");
			}

			return base.GetVector (outValue);
		}
	}
}
