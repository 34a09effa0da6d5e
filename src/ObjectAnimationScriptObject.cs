/*
 * Looks up an animation controller on a node by name. The name comes from inAnimationName and the
 * node from inNode, both read on every call with their configured keys, so the outValue arguments
 * are not used. A missing node returns null without a message; a node that lacks the named
 * animation logs a warning and also returns null.
 */
using UnityEngine;

namespace WelreNia
{
	public class ObjectAnimationScriptObject : VariableScriptObject
	{
		/*__________________________________________________________
										CymeVex Plugin Inspector
		___________________________________________________________*/
		public ScriptObject inAnimationName, inNode;
		public string inAnimationNameOut = string.Empty, inNodeOut = string.Empty;
		/*___________________________________________________________*/

		public ObjectAnimationScriptObject ()
		{

		}

		/*____________________________
        GET ANIMATION
        ____________________________*/
		public override TBAnimationController GetAnimation (string outValue)
		{
			string animationName = inAnimationName.GetString(inAnimationNameOut);
            
            TBNode nodeObject = GetObject(inNodeOut);
            if (nodeObject)
            {
                TBAnimationController animation = nodeObject.GetAnimation(animationName);
                if (animation == null)
                {
                    Debug.LogWarning("Could not find animation on node " + nodeObject.gameObject.name + " with name: " + animationName);
                }
                return animation;
            }
            else
            {
                return null;
            }
		}

        /*____________________________
        GET OBJECT
        ____________________________*/
        public override TBNode GetObject(string outValue)
        {
            // GetAnimation goes through this method rather than reading inNode directly, so a
            // subclass that overrides it changes which node is searched.
            return inNode.GetObject(inNodeOut);
        }
    }
}
