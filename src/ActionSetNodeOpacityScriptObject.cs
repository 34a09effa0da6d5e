using System;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action set node opacity script object. 
    /// Allow an action to be executed to set the opacity of a node.
    /// </summary>
    public class ActionSetNodeOpacityScriptObject : ActionScriptObject
	{
        [Header("In")]
        /// <summary>
        /// InObject to set opacity.
        /// </summary>
        public ScriptObject inObject;

        /// <summary>
        /// InValue of the opacity.
        /// A value between 0 and 1. 
        /// 0 is transparent.
        /// 1 is opaque.
        /// </summary>
        public ScriptObject inValue;

        /// <summary>
        /// the previous node that was cached before executing the action.
        /// </summary>
        TBNode previousNode;

        /// <summary>
        /// In node's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inObjectOut = string.Empty;

        /// <summary>
        /// In value's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inValueOut = string.Empty;

        /// <summary>
        /// Execute this Action.
        /// Find the node and set its opacity.
        /// </summary>
        public override void ExecuteAction()
		{
			base.ExecuteAction();

            // Set to the node below; without an input object GetObject returns null after a run.
            previousNode = null;
			if(inObject != null)
			{
				TBNode node = inObject.GetObject(inObjectOut);
				previousNode = node;

				if(node == null)
				{
					SendError("No Node found (ActionSetNodeOpacityScriptObject)");
				}
				else if(inValue != null)
				{
					float value = inValue.GetNumber(inValueOut);

					// The node was null checked above, so its widget can be read here.
					if(node.widget != null)
                    {
                        //execute command
                        node.widget.alpha = ReaderUtils.CheckValueForExtremes(value);
                    }
                    else
                    {
                        Debug.LogWarning("Try to set alpha from " +
                            node.gameObject.name + 
                            " node without widget " + 
                            gameObject.name);
                    }

					// Runs even when the node had no widget and only a warning was logged.
					ExecuteGenericOutAction ();
				}
				else
				{
					SendError("No Value found (ActionSetNodeOpacityScriptObject)");
				}
			}
			else 
			{
				SendError("No Node found (ActionSetNodeOpacityScriptObject)");
			}
		}

        /// <summary>
        /// Get the node from the previous executed action.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>previous node.</returns>
        public override TBNode GetObject(String outValue)
        {
            return previousNode;
        }
    }
}
