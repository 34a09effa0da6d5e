/*
 * Base node of the scripts. Each typed getter takes an output key naming which of a node's outputs
 * is wanted, and here returns a neutral default: an empty string, 0, identity, null, a zero vector
 * or a zero rect. Subclasses override the getters for the outputs they support. SendError reports
 * a problem both to the log and as a validator alert.
 */
using System;
using UnityEngine;

namespace WelreNia
{
    public class ScriptObject : TBBase
    {
        public string uuid = string.Empty;

        public ScriptObject ()
        {

        }

        public virtual string GetString (string outValue)
        {
            return string.Empty;
        }

        public virtual float GetNumber (string outValue)
        {
            return 0;
        }

        public virtual Quaternion GetQuaternion (string outValue)
        {
            return Quaternion.identity;
        }

        public virtual TBAnimationController GetAnimation (string outValue)
        {
            return null;
        }

        public virtual TBNode GetObject (string outValue)
        {
            return null;
        }

        public virtual Vector3 GetVector (string outValue)
        {
            return Vector3.zero;
        }

        public virtual Rect GetRect (string outValue)
        {
            return Rect.zero;
        }

        public virtual TransitionVariable GetTransition (string outValue)
        {
            return null;
        }

        protected void SendError (string message)
        {
            Debug.LogError(message);
            // The alert includes this object's GameObject name so the reporting node can be
            // located.
            Singleton<TBValidator>.Instance.SendAlert("ScriptError", "Object " + gameObject.name + " had the following error: " + message);
        }
    }
}
