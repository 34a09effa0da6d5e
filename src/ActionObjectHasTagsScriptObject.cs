using System;
using System.Collections.Generic;

using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action Object has tags. 
    /// Allow an action to be executed to check if the node has one or multiple tags.
    /// </summary>
    public class ActionObjectHasTagsScriptObject: ActionScriptObject
    {
		/// <summary>
		/// InNode to check.
		/// </summary>
		public ScriptObject inNode;

		[Header("Out")]
        /// <summary>
        /// Out true.
        /// This action will be called if the node has the tag(s).
        /// </summary>
        public ActionScriptObject out_True;
        /// <summary>
        /// Out false.
        /// This action will be called if the node does not have the tag(s).
        /// </summary>
        public ActionScriptObject out_False;

        /// <summary>
        /// current node that is being check with this script.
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
        /// Mode for searching the tags.
        /// -All: check if the node has all the tags
        /// -Any: check if the node has any of the tags
        /// </summary>
        public Has mode = Has.All;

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
                    // Saved before branching so the block run by out_True or out_False can read
                    // the checked node through GetObject.
                    currentNode = node;
                    if (node == null)
                    {
                        SendError("No Node found (ActionObjectHasTagsScriptObject)");
                        return;
                    }

                    //execute action depending if node has tag(s)
                    if (mode == Has.Any)
                    {
                        // Any: the first tag that matches runs out_True and stops the check. An
                        // empty tag list runs out_False.
                        foreach (string tag in tags)
                        {
                            if (node.tags.Contains(tag))
                            {
                                if (out_True) { out_True.ExecuteAction(); }
                                return;
                            }
                        }
                        if (out_False) { out_False.ExecuteAction(); }
                    }
                    else
                    {
                        // All: the first missing tag runs out_False and stops the check. An empty
                        // tag list runs out_True.
                        foreach (string tag in tags)
                        {
                            if (!node.tags.Contains(tag))
                            {
                                if (out_False) { out_False.ExecuteAction(); }
                                return;
                            }
                        }
                        if (out_True) { out_True.ExecuteAction(); }
                    }
                }
                else
                {
                    SendError("No Node found (ActionObjectHasTagsScriptObject)");
                }
            }
            else
            {
                SendError("No Tags found (ActionObjectHasTagsScriptObject)");
            }
        }

        /// <summary>
        /// Get the currentNode.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>current node.</returns>
        public override TBNode GetObject(String outValue)
        {
            return currentNode;
        }
    }
}
