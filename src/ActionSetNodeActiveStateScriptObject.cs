using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Action set node active state script object. 
	/// Allow an action to be executed to set the visibility of a node.
	/// </summary>
	public class ActionSetNodeActiveStateScriptObject: ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InObject to set visibility.
		/// </summary>
		public ScriptObject inObject;

		/// <summary>
		/// InValue of the visibility.
		///	"0": The node is deactivated.
		///	Anything other than 0: The node is activated.
		/// </summary>
		public ScriptObject inValue;
	
        /// <summary>
        /// the previous node that was cached before executing the action.
        /// </summary>
		TBNode lastNode;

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
        /// Find the node and set its visibility.
        /// </summary>
        public override void ExecuteAction()
		{
			// Marks this block as fired before the inputs are checked.
			base.ExecuteAction();

			if(inObject != null)
			{
				TBNode node = inObject.GetObject(inObjectOut);

				if(inValue != null)
				{
					float value = inValue.GetNumber(inValueOut);

					// Saved even when it is null, so GetObject gives back exactly what was read on
					// this run.
					lastNode = node;

					// Only exactly 0 counts as off. Example: 0.001 and -1 both turn the node on.
					bool isActive = value != 0;
					if(isActive)
					{
						// A null node is skipped without an error, and the chain still goes on.
						if(node != null)	{ node.Activate(); }
					}
					else
					{
						if(node != null)	{ node.Deactivate(); }
					}

					ExecuteGenericOutAction ();
				}
				else
				{
					SendError("No Value found (ActionSetNodeActiveStateScriptObject)");
				}
			}
			else 
			{
				SendError("No Node found (ActionSetNodeActiveStateScriptObject)");
			}
		}

        /// <summary>
        /// Get the node from the previous executed action.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>last node.</returns>
        public override TBNode GetObject(String outValue)
        {
            return lastNode;
        }
    }
}
