using System;
using System.Collections.Generic;

using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action Remove tags on animation. 
    /// Allow an action to be executed to remove a tag on the animation.
    /// </summary>
    public class ActionRemoveTagsOnAnimationScriptObject: ActionScriptObject
    {
		/// <summary>
		/// InAnimation to do the operation on.
		/// </summary>
		public ScriptObject inAnimation;

        /// <summary>
        /// current animation that the action is being operated on.
        /// </summary>
        private TBAnimationController currentAnimation;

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
        /// In animation's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inAnimationOut = string.Empty;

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

                if (inAnimation != null)
                {
                    TBAnimationController animation = inAnimation.GetAnimation(inAnimationOut);
                    // Saved so the next block in the chain can read this animation through
                    // GetAnimation.
                    currentAnimation = animation;

                    if (animation == null)
                    {
                        SendError("No Animation found (ActionRemoveTagsOnAnimationScriptObject)");
                        return;
                    }

                    //remove tag(s) from animation, if animation had tag(s).
                    foreach (string tag in tags)
                    {
                        // Checking first means a tag the animation does not have is skipped. A tag
                        // that is listed twice is only removed once if it is already gone.
                        if (animation.tags.Contains(tag))
                        {
                            animation.tags.Remove(tag);
                        }
                    }

                    // Runs after all tags have been removed, so the next block sees the updated
                    // tags.
                    ExecuteGenericOutAction ();
                }
                else
                {
                    SendError("No Animation found (ActionRemoveTagsOnAnimationScriptObject)");
                }
            }
            else
            {
                SendError("No Tag found (ActionRemoveTagsOnAnimationScriptObject)");
            }
        }

        /// <summary>
        /// Get the currentAnimation.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>currentAnimation.</returns>
        public override TBAnimationController GetAnimation(String outValue)
        {
            return currentAnimation;
        }
    }
}
