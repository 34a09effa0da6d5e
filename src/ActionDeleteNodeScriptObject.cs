/*
 * Queues a node's transform on a DelayedObjectDestroyer for removal, then continues the flow.
 * Without a node it reports an error and stops.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionDeleteNodeScriptObject : ActionScriptObject
	{

		[Header("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;
		public DelayedObjectDestroyer destroyer;

		public override void ExecuteAction()
		{
			base.ExecuteAction();
			if(inObject != null)
			{
				TBNode node = inObject.GetObject(inObjectOut);
				if(node == null)
				{
					SendError("No Node found (ActionDeleteNodeScriptObject)");
					return;
				}
				// destroyer is used without a check, so it must be assigned.
				destroyer.AddToDelete(node.myTransform);

				ExecuteGenericOutAction();
			}
			else
			{
				SendError("No Node found (ActionDeleteNodeScriptObject)");
			}
		}
	}
}
