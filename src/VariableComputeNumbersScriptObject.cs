/*
 * Combines two numbers read from inObjectA and inObjectB using the arithmetic operation selected
 * by mode. The requested output key is ignored, and both inputs are read on every call.
 */
using UnityEngine;


namespace WelreNia
{
    public class VariableComputeNumbersScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        [Header ("In")]
        public ScriptObject inObjectA;
        public string inObjectAOut;
        public ScriptObject inObjectB;
        public string inObjectBOut;

        public ScriptComputeMode mode;
        /*___________________________________________________________*/

        public VariableComputeNumbersScriptObject ()
        {

        }

        /*____________________________
        GET NUMBER
        ____________________________*/
        public override float GetNumber (string outValue)
        {
            // A missing input is reported and counts as 0, so Add with only A set returns A, while
            // Multiply returns 0.
            float inValueA = 0;
            if (inObjectA != null)
            {
                inValueA = inObjectA.GetNumber(inObjectAOut);
            }
            else 
            {
                SendError("No Number A found (VariableComputeNumbersScriptObject)");
            }
            float inValueB = 0;
            if (inObjectB != null) 
            {
                inValueB = inObjectB.GetNumber(inObjectBOut);
            }
            else
            {
                SendError("No Number B found (VariableComputeNumbersScriptObject)");
            }
            switch (mode) 
            {
            case ScriptComputeMode.Add:
                // A is always the left operand, so for Subtract and Divide, inputs 10 and 4 give 6
                // and 2.5.
                return (inValueA + inValueB);
            case ScriptComputeMode.Subtract:
                return (inValueA - inValueB);
            case ScriptComputeMode.Multiply:
                return (inValueA * inValueB);
            case ScriptComputeMode.Divide:
                // Dividing by zero logs a warning and returns 0 instead of infinity or NaN. For
                // example, 6 / 3 gives 2, but 6 / 0 gives 0.
                if (inValueB == 0)
                {
                    Debug.LogWarning("Number B cannot be 0.");
                    return 0;
                }
                return (inValueA / inValueB);
            }
            // A mode the switch does not handle also yields 0.
            return 0;
        }
    }
}
