/*
 * Converts a number read from inObject between degrees and radians, with mode choosing the
 * direction; the requested key is ignored.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableAngleConversionScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        [Header("In")]
        public ScriptObject inObject;
        public AngleConversionMode mode;

        public string inObjectOut = string.Empty;
        /*___________________________________________________________*/

        public VariableAngleConversionScriptObject()
        {
        }

        /*____________________________
        GET NUMBER
        ____________________________*/
        public override float GetNumber(string outValue)
        {
            if (inObject != null)
            {
                float outAngle = inObject.GetNumber(inObjectOut);

                // DegreeToRadians multiplies by Deg2Rad, so 180 becomes about 3.1416. Every other
                // mode multiplies by Rad2Deg, so 3.1416 becomes about 180.
                if (mode == AngleConversionMode.DegreeToRadians)
                {
                    return (outAngle*Mathf.Deg2Rad);
                }
                return (outAngle*Mathf.Rad2Deg);
            }
            // With no input, the error is reported and 1 is returned, not 0.
            SendError("No Value found (VariableAngleConversionScriptObject)");

            return 1;
        }
    }
}
