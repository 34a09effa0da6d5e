using System;
using System.Collections.Generic;
using UnityEngine;


namespace WelreNia
{
    /// <summary>
    /// Action Loop through animations with tags. 
    /// Allow an action to be executed while searching for animations with one or multiple tags.
    /// </summary>
    public class ActionLoopThroughAnimationsWithTagsScriptObject: ActionScriptObject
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
        /// current animation that was found from the search.
        /// </summary>
        private TBAnimationController currentAnimation;

        /// <summary>
        /// Animations count amount from the search.
        /// </summary>
        private int animationsCount;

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
        /// -All: find all animations that have all the tags
        /// -Any: find all animations that have any of the tags
        /// </summary>
        public Has mode = Has.All;

        /// <summary>
        /// Execute this Action.
        /// </summary>
        public override void ExecuteAction()
        {
            // Marks this block as fired before any check below runs, so wasFired is true even when
            // the search ends in an error.
            base.ExecuteAction();

            if (inTag != null)
            {
                List<string> tags = new List<string>();

                for (int i = 0; i < inTag.Count; i++)
                {
                    // inTagOut must hold at least as many entries as inTag; a shorter list throws
                    // out of range here before the search starts. An empty inTag gives an empty
                    // tag array.
                    tags.Add(inTag[i].GetString(inTagOut[i]));
                }

                // The mode field is never passed to the search, so the result does not change
                // between All and Any here.
                TBAnimationController[] animations = myScene.GetAllAnimationsWithTag(tags.ToArray());

                animationsCount = animations.Length;
                // Reset before the loop so GetNumber reads 0 for the first animation and counts up
                // from there. After the loop it stays equal to the count.
                currentIndex = 0;

                foreach (TBAnimationController animation in animations)
                {
                    currentAnimation = animation;
                    // Linked blocks read this node and animation through GetObject and
                    // GetAnimation while out_forEachAction runs, so both must be set before that
                    // call.
                    currentNode = animation.GetComponentInParent<TBNode>();

                    //eventually call different animations actions
                    if (out_forEachAction)
                    {
                        out_forEachAction.ExecuteAction();
                    }

                    currentIndex++;
                }

                // Cleared after the loop so blocks that read these values later, including
                // out_endedAction, get null instead of the last match.
                currentNode = null;
                currentAnimation = null;

                // Runs after every match has been handled, and also when nothing matched.
                if (out_endedAction)
                {
                    out_endedAction.ExecuteAction();
                }
            }
            else
            {
                SendError("No Tag found (ActionLoopThroughAnimationsWithTagsScriptObject)");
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
        /// Get the current animation from the search.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>current animation.</returns>
        public override TBAnimationController GetAnimation(String outValue)
        {
            return currentAnimation;
        }

        /// <summary>
        /// Get the number of the search.
        /// </summary>
        /// <param name="outValue">type of value needed. If it is "out_animationsCount", the total amount of animations found is return. else it returns the current index.</param>
        /// <returns>total amount of found animations, or the current index (depending of the value of outValue).</returns>
        public override float GetNumber(string outValue)
        {
            // Any other out value, including an empty one, returns the loop index. Example: with 3
            // matches, out_forEachAction reads 0, 1 and 2.
            if (outValue == "out_animationsCount")
            {
                return animationsCount;
            }

            return currentIndex;
        }
    }
}
