using System;

using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action set node to default image. 
    /// Allow an action to be executed to set the node image back to its original one.
    /// </summary>
    public class ActionSetNodeToDefaultImageScriptObject : ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InObject to set image.
		/// </summary>
		public ScriptObject inObject;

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
        /// Execute this Action.
        /// Set the node image back to its original one.
        /// </summary>
        public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(inObject != null)
			{
				// Stored before the null check, so a missing node is kept as null and the chain
				// still goes on.
				previousNode = inObject.GetObject(inObjectOut);
                if (previousNode)
                {
                    previousNode.ResetSprite();
                }

                ExecuteGenericOutAction ();
			}
			else 
			{
				SendError("No Node found (ActionSetNodeToDefaultImageScriptObject)");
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
