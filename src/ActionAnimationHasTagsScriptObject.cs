/*
 * Branches the flow on whether an animation controller carries the given tags. The tags are read
 * pairwise from inTag and inTagOut without checking them against the project's tags. The animation
 * comes from inAnimation, and the result picks out_True or out_False, either of which may be unset
 * and is then skipped. The checked controller is stored for GetAnimation.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class ActionAnimationHasTagsScriptObject : ActionScriptObject
	{

		public ScriptObject inAnimation;
		[Header("Out")]
		public ActionScriptObject out_True;
		public ActionScriptObject out_False;
		private TBAnimationController currentAnimation;

		[Header("In")]
		public List<ScriptObject> inTag = new List<ScriptObject>();
		public List<string> inTagOut = new List<string>();
		public string inAnimationOut = string.Empty;

		public Has mode = Has.All;


		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(inTag != null)
			{
				// Check if the node we are going to get is already all the tags we want to check
				List<string> tagsToCheck = new List<string>();
				for(int i = 0; i < inTag.Count; i++)
				{
					tagsToCheck.Add(inTag[i].GetString(inTagOut[i]));
				}

				if(inAnimation != null)
				{
					TBAnimationController anim = inAnimation.GetAnimation(inAnimationOut);
					currentAnimation = anim;
					if(anim == null)
					{
						SendError("No animation found (ActionAnimationHasTagsScriptObject)");
						return;
					}
					// Any stops at the first tag the animation holds. For example, tags {a, b} on
					// an animation holding only b reach out_True at b. With an empty tag list
					// nothing can match, so out_False runs.
					if(mode == Has.Any)
					{
						foreach (string tag in tagsToCheck)
						{
							if (anim.tags.Contains(tag))
							{
								if(out_True)
								{
									out_True.ExecuteAction();
								}
								return;
							}
						}
						if(out_False)
						{
							out_False.ExecuteAction();
						}

					}
					else
					{
						// All stops at the first missing tag and takes out_False. An empty tag
						// list never fails, so it reaches out_True.
						foreach (string tag in tagsToCheck)
						{
							if (!anim.tags.Contains(tag))
							{
								if(out_False)
								{
									out_False.ExecuteAction();
								}
								return;
							}
						}
						if(out_True)
						{
							out_True.ExecuteAction();
						}
					}
				}
				else
				{
					SendError("No animation found (ActionAnimationHasTagsScriptObject)");
				}
			}
			else
			{
				SendError("No tags found (ActionAnimationHasTagsScriptObject)");
			}
		}

		public override TBAnimationController GetAnimation(string outValue)
		{
			return currentAnimation;
		}
	}
}
