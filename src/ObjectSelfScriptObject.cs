/*
 * Returns the assigned selfNode for any requested key, exposing one fixed node to other script
 * objects.
 */
using UnityEngine;

namespace WelreNia
{
    public class ObjectSelfScriptObject : VariableScriptObject
    {
        public TBNode selfNode;

        public ObjectSelfScriptObject ()
        {
        }

        public override TBNode GetObject (string outValue)
        {
            return selfNode;
        }
    }
}
