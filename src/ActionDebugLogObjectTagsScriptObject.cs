/*
 * Logs a node's name and tags, with an optional prefix, then continues the flow. The flow also
 * continues after the missing-node error.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class ActionDebugLogObjectTagsScriptObject : ActionScriptObject
	{

		[Header("In")]
		public ScriptObject inNode;
		public string inNodeOut = string.Empty;
		public ScriptObject inPrefix;
		public string inPrefixOut = string.Empty;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inNode != null)
			{
				TBNode node = inNode.GetObject(inNodeOut);
				if(node == null)
				{
					SendError("No Node found (ActionDebugLogObjectTagsScriptObject)");
				}
				else
				{
					// For example, a node named Box with tags red and big logs "Object Box has
					// tags:" followed by red and big, each on its own line.
					string log = "Object " + node.gameObject.name + " has tags: ";
					foreach(string tag in node.tags)
					{
						log += "\n" + tag;
					}
					string prefix = string.Empty;
					if(inPrefix != null)
					{
						prefix = inPrefix.GetString(inPrefixOut);
					}
					Debug.Log(prefix + log);
				}
			}
			ExecuteGenericOutAction();
		}
	}
}
