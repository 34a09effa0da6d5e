/*
 * Finds a node in a scene by name on each request. The name is read as a string from inObjectName
 * and handed to myScene.LookForNode, whose result is returned as is; the requested output key is
 * ignored.
 */
using UnityEngine;

namespace WelreNia
{
    public class ObjectNodeScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        public TBScene myScene;
        public ScriptObject inObjectName;
        public string inObjectNameOut;
        /*___________________________________________________________*/

        public ObjectNodeScriptObject()
        {

        }

        /*____________________________
        GET OBJECT
        ____________________________*/
        public override TBNode GetObject (string outValue)
        {
            string objectName = inObjectName.GetString(inObjectNameOut);
            TBNode node = myScene.LookForNode(objectName);

            return node;
        }
    }
}
