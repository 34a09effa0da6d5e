using System;
using System.Collections.Generic;

using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action Remove tags on object. 
    /// Allow an action to be executed to remove a tag on the node.
    /// </summary>
    public class ActionRemoveTagsOnObjectScriptObject: ActionScriptObject
    {
		/// <summary>
		/// InNode to remove tags from.
		/// </summary>
		public ScriptObject inNode;

        /// <summary>
        /// current node that the action is being operated on.
        /// </summary>
        private TBNode currentNode;

        [Header("In")]
        /// <summary>
        /// In tags. See ScriptObject GetString() for description on how to link this field.
        /// </summary>
        public List<ScriptObject> inTag = new List<ScriptObject>();

        /// <summary>
        /// In tags Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public List<string> inTagOut = new List<string>();

        /// <summary>
        /// In node's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inNodeOut = string.Empty;

        /// <summary>
        /// Execute this Action.
        /// </summary>
        public override void ExecuteAction()
        {
            // Marks this block as fired before the inputs are checked.
            base.ExecuteAction();

            if (inTag != null)
            {
                List<string> tags = new List<string>();

                for (int i = 0; i < inTag.Count; i++)
                {
                    // inTagOut needs at least as many entries as inTag or this indexing throws.
                    tags.Add(inTag[i].GetString(inTagOut[i]));
                }

                if (inNode != null)
                {
                    TBNode node = inNode.GetObject(inNodeOut);
                    // Saved so the next block in the chain can read this node through GetObject.
                    currentNode = node;

                    if (node == null)
                    {
                        SendError("No Node found (ActionRemoveTagsOnObjectScriptObject)");
                        return;
                    }

                    //remove tag(s) from node, if node had tag(s).
                    foreach (string tag in tags)
                    {
                        // Tags the node does not have are skipped, so listing a tag twice or
                        // naming a missing tag does no harm.
                        if (node.tags.Contains(tag))
                        {
                            node.tags.Remove(tag);
                        }
                    }

                    // Runs after all tags have been removed, so the next block sees the updated
                    // tags.
                    ExecuteGenericOutAction ();
                }
                else
                {
                    SendError("No Node found (ActionRemoveTagsOnObjectScriptObject)");
                }
            }
            else
            {
                SendError("No Tag found (ActionRemoveTagsOnObjectScriptObject)");
            }
        }

        /// <summary>
        /// Get the currentNode.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>currentNode.</returns>
        public override TBNode GetObject(String outValue)
        {
            return currentNode;
        }
    }
}
