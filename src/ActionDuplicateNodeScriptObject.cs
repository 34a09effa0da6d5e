/*
 * Copies a node under the same parent, prepares the copy and then continues the flow. The copy
 * gets OnDuplicate on every TBBase below it, and its active audio controllers are stopped. It is
 * deactivated when the original is inactive. Both nodes stay readable through GetObject.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionDuplicateNodeScriptObject : ActionScriptObject
	{

		[Header("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		private TBNode originalNode;
		private TBNode duplicatedNode;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inObject != null)
			{
				originalNode = inObject.GetObject(inObjectOut);
				if(originalNode == null)
				{
					SendError("No Node found (ActionDuplicateNodeScriptObject)");
					return;
				}
				duplicatedNode = originalNode.myTransform.parent.gameObject.AddChild(originalNode.gameObject, originalNode.name, true).GetComponent<TBNode>();
				// The true flag includes inactive children, so hidden parts of the copy also get
				// OnDuplicate.
				TBBase[] childs = duplicatedNode.GetComponentsInChildren<TBBase>(true);

				foreach(var child in childs)
				{
					child.OnDuplicate();
				}

				// Without that flag, only audio controllers on active objects are found and
				// stopped.
				AudioSourceController[] srcs = duplicatedNode.GetComponentsInChildren<AudioSourceController>();
				foreach(var src in srcs)
				{
					src.Stop(false);
				}
				if(!originalNode.gameObject.activeSelf)
				{
					duplicatedNode.Deactivate();
				}
				ExecuteGenericOutAction();
			}
			else
			{
				SendError("No Node found (ActionDuplicateNodeScriptObject)");
			}
		}

		public override TBNode GetObject(string outValue)
		{
			// Any other key, including an empty one, returns the copy.
			if(outValue == "out_originalObject")
			{
				return originalNode;
			}
			else
			{
				return duplicatedNode;
			}
			
		}
	}
}
