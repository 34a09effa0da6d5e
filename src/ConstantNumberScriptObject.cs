/*
 * Supplies a fixed number. GetNumber ignores the requested output key and returns
 * defaultScriptValue, so every consumer reading this node gets the same value until the field
 * changes.
 */
using UnityEngine;

namespace WelreNia
{
    public class ConstantNumberScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        public float defaultScriptValue = 0;
        /*___________________________________________________________*/

        public ConstantNumberScriptObject ()
        {

        }

        /*____________________________
        GET NUMBER
        ____________________________*/
        public override float GetNumber (string outValue)
        {
            return defaultScriptValue;
        }
    }
}
