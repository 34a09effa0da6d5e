/*
 * Adds string tags to a node taken from another script node, then continues the flow. Tags are
 * read pairwise from inTag and inTagOut. Values missing from the project's tags are warned about
 * and skipped, and duplicates already on the node are not added. The looked-up node is kept for
 * GetObject.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class ActionAddTagsOnObjectScriptObject : ActionScriptObject
	{

		[Header("In")]
		public List<ScriptObject> inTag = new List<ScriptObject>();
		/// <summary>
		/// Entry i is the key handed to inTag[i], so it must have at least as many entries as
		/// inTag.
		/// </summary>
		public List<string> inTagOut = new List<string>();
		public ScriptObject inNode;
		public string inNodeOut = string.Empty;
		private TBNode currentNode;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inTag != null && inTagOut != null)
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

				if(inNode != null)
				{
					TBNode node = inNode.GetObject(inNodeOut);
					// Stored even when null, so GetObject reflects the latest lookup, failed or
					// not.
					currentNode = node;
					if(node == null)
					{
						SendError("No Node found (ActionAddTagsOnObjectScriptObject)");
						return;
					}
					foreach(string tag in tagsToAdd)
					{
						if(!node.tags.Contains(tag))
						{
							node.tags.Add(tag);
						}
					}
					// Runs only after the tags were applied; missing inputs end the flow with an
					// error.
					ExecuteGenericOutAction();
				}
				else
				{
					SendError("No Node found (ActionAddTagsOnObjectScriptObject)");
				}
			}
			else
			{
				SendError("No tags found (ActionAddTagsOnObjectScriptObject)");
			}
		}

		public override TBNode GetObject(string outValue)
		{
			return currentNode;
		}
	}
}
