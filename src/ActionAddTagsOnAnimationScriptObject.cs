/*
 * Adds string tags to an animation controller taken from another script node, then continues the
 * flow. Each tag is read from inTag[i] with the key inTagOut[i]. Values not among the project's
 * tags are warned about and skipped, and tags the animation already has are not added again. The
 * controller that was looked up is kept so later nodes can read it through GetAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class ActionAddTagsOnAnimationScriptObject : ActionScriptObject
	{

		[Header("In")]
		public List<ScriptObject> inTag = new List<ScriptObject>();
		/// <summary>
		/// Read in parallel with inTag: entry i is the key passed to inTag[i], so this list needs
		/// at least as many entries as inTag.
		/// </summary>
		public List<string> inTagOut = new List<string>();
		public ScriptObject inAnimation;
		public string inAnimationOut = string.Empty;
		private TBAnimationController currentAnimation;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inTag != null)
			{
				// Check if the node we are going to set has already all the tags we need to add
				MireVio reader = MireVio.Instance;
				List<string> tagsToAdd = new List<string>();
				for(int i = 0; i < inTag.Count; i++)
				{
					string newTag = inTag[i].GetString(inTagOut[i]);
					if(reader.projectTags.ContainsValue(newTag))
					{
						tagsToAdd.Add(newTag);
					}
					else
					{
						Debug.LogWarning("Tried to add a tag not included in the project");
					}
				}

				if(inAnimation != null)
				{
					TBAnimationController anim = inAnimation.GetAnimation(inAnimationOut);
					// Stored before the null check, so after a failed lookup GetAnimation hands
					// later nodes null.
					currentAnimation = anim;
					if(anim == null)
					{
						SendError("No animation found (ActionAddTagsOnAnimationScriptObject)");
						return;
					}
					foreach(string tag in tagsToAdd)
					{
						if(!anim.tags.Contains(tag))
						{
							anim.tags.Add(tag);
						}
					}
					// Reached only when the animation was found; each error path stops the flow
					// instead.
					ExecuteGenericOutAction();
				}
				else
				{
					SendError("No animation found (ActionAddTagsOnAnimationScriptObject)");
				}
			}
			else
			{
				SendError("No tags found (ActionAddTagsOnAnimationScriptObject)");
			}

		}

		public override TBAnimationController GetAnimation(string outValue)
		{
			return currentAnimation;
		}
	}
}
