/*
 * Branches the flow on a node's tcType string. Sprite, bezier and bitmap font text types each have
 * their own output, and any other type goes to outActionNode. The node is kept for GetObject, and
 * unset outputs are skipped.
 */
using UnityEngine;

namespace WelreNia
{
	public class ActionGetObjectTypeScriptObject : ActionScriptObject
	{
		
		[Header("In")]
		public ScriptObject inObject;
		public string inObjectOut = string.Empty;


		[Header("Out")]
		public ActionScriptObject outActionImage;
		public ActionScriptObject outActionNode;
		public ActionScriptObject outActionBezier;
		public ActionScriptObject outActionText;

		TBNode previousNode;

		public override void ExecuteAction()
		{
			base.ExecuteAction();

			if(inObject != null)
			{
				previousNode = inObject.GetObject(inObjectOut);
				// A missing node fires no output and sends no error, unlike an unset input.
				if(previousNode)
				{
				switch(previousNode.tcType)
				{
				case "LHSprite":
					if(outActionImage)
					{
						outActionImage.ExecuteAction();
					}
					break;
				case "LHBezier":
					if(outActionBezier)
					{
						outActionBezier.ExecuteAction();
					}
					break;
				case "LHBitmapFontText":
					if(outActionText)
					{
						outActionText.ExecuteAction();
					}
					break;
				// Any unlisted tcType lands here, including null, because a switch on a null
				// string takes the default case.
				default:
					if(outActionNode)
					{
						outActionNode.ExecuteAction();
					}
					break;
				}
				}

			}
			else
			{
				SendError("No Node found (ActionGetObjectTypeScriptObject)");
			}
		}

		public override TBNode GetObject(string outValue)
		{
			return previousNode;
		}
	}
}
