/*
 * Supplies a fixed string. GetString ignores the requested output key and returns
 * defaultScriptValue, which starts empty, so every consumer asking this node for text gets the
 * same value.
 */
using UnityEngine;

namespace WelreNia
{
    public class ConstantStringScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        public string defaultScriptValue = "";
        /*___________________________________________________________*/

        public ConstantStringScriptObject ()
        {

        }

        /*____________________________
        GET STRING
        ____________________________*/
        public override string GetString (string outValue)
        {
            return defaultScriptValue;
        }
    }
}
