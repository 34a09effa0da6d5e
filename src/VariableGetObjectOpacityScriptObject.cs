/*
 * Reads the alpha of the widget on a node resolved from inObject, ignoring the requested key.
 * Every failure returns 0, which a caller cannot distinguish from a fully transparent widget.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableGetObjectOpacityScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        [Header ("In")]
        public ScriptObject inObject;
        public string inObjectOut = string.Empty;
        /*___________________________________________________________*/

        public VariableGetObjectOpacityScriptObject ()
        {

        }

        /*____________________________
        GET NUMBER
        ____________________________*/
        public override float GetNumber (string outValue)
        {
            if (inObject != null) 
            {
                TBNode myObject = inObject.GetObject(inObjectOut);

                // A null node only logs a warning, unlike a missing input, which is reported
                // through SendError.
                if (myObject == null)
                {
                    Debug.LogWarning(gameObject.name + " tryied");
                    return 0;
                }

                if (myObject.widget != null) 
                {
                    return myObject.widget.alpha;
                } 
                else 
                {
                    // A node without a widget has no alpha to read, so this warns with both object
                    // names and falls through to return 0.
                    Debug.LogWarning("Try to get alpha from " + myObject.gameObject.name + " node without widget " + gameObject.name);
                }
            }
            else 
            {
                SendError("No Node found (VariableGetObjectOpacityScriptObject)");
            }

            return 0;
        }
    }
}
