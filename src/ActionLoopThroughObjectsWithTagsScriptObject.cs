using System;
using System.Collections.Generic;

using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action Loop through objects with tags. 
    /// Allow an action to be executed while searching for nodes with one or multiple tags.
    /// </summary>
    public class ActionLoopThroughObjectsWithTagsScriptObject: ActionScriptObject
	{
		[Header("Out")]
        /// <summary>
        /// Out forEachAction.
        /// </summary>
        public ActionScriptObject out_forEachAction;

        /// <summary>
        /// Out endedAction. 
        /// Once the search ended, this action will be fired.
        /// </summary>
        public ActionScriptObject out_endedAction;

        /// <summary>
        /// MyScene references.
        /// </summary>
        public TBScene myScene;

        //Private Field
        /// <summary>
        /// current node that was found from the search.
        /// </summary>
        private TBNode currentNode;

        /// <summary>
        /// Objects count amount from the search.
        /// </summary>
        private int objectsCount;

        /// <summary>
        /// Current index from the search.
        /// </summary>
        private int currentIndex = 0;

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
        /// Mode for the search.
        /// -All: find all nodes that have all the tags
        /// -Any: find all nodes that have any of the tags
        /// </summary>
        public Has mode = Has.All;

        /// <summary>
        /// Execute this Action.
        /// </summary>
        public override void ExecuteAction()
        {
            // Marks this block as fired before the tag list is checked.
            base.ExecuteAction();

            if (inTag != null)
            {
                List<string> tags = new List<string>();

                for (int i = 0; i < inTag.Count; i++)
                {
                    // inTagOut needs at least as many entries as inTag or this indexing throws.
                    tags.Add(inTag[i].GetString(inTagOut[i]));
                }

                // The mode field is not passed to the search, so All and Any give the same result.
                TBNode[] nodes = myScene.GetAllNodesWithTag(tags.ToArray());

                objectsCount = nodes.Length;
                currentIndex = 0;

                foreach (TBNode node in nodes)
                {
                    // Linked blocks read this node through GetObject while out_forEachAction runs.
                    currentNode = node;

                    //eventually call different animations actions
                    if (out_forEachAction)
                    {
                        out_forEachAction.ExecuteAction();
                    }

                    currentIndex++;
                }

                // Cleared so out_endedAction and any later reads get null instead of the last node
                // found.
                currentNode = null;

                if (out_endedAction)
                {
                    out_endedAction.ExecuteAction();
                }
            }
            else
            {
                SendError("No Tags found (ActionLoopThroughObjectsWithTagsScriptObject)");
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

        /// <summary>
        /// Get the number of the search.
        /// </summary>
        /// <param name="outValue">type of value needed. If it is "out_objectsCount", the total amount of node found is return. else it returns the current index.</param>
        /// <returns>total amount of found node, or the current index (depending of the value of outValue).</returns>
        public override float GetNumber(string outValue)
        {
            // Any other out value returns the loop index, which runs from 0 to count minus 1
            // during the loop and equals the count afterwards.
            if (outValue == "out_objectsCount")
            {
                return objectsCount;
            }

            return currentIndex;
        }
    }
}
