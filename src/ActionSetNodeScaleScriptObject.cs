using System;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action set node scale script object. 
    /// Allow an action to be executed to set the scale of a node.
    /// </summary>
    public class ActionSetNodeScaleScriptObject : ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InObject to set scale.
		/// </summary>
		public ScriptObject inObject;

		/// <summary>
		/// InVec3: value of the scale in vector3.
		/// </summary>
		public ScriptObject inVec3;

		/// <summary>
		/// Mode of scale to apply.
		/// -Local: Use the local scale.
		/// -World: Use the scale relative to the UI root.
		/// </summary>
		public ScriptLocalWorldMode mode = ScriptLocalWorldMode.Local;

		/// <summary>
		/// the previous node that was cached before executing the action.
		/// </summary>
		TBNode previousNode;

        /// <summary>
        /// In node's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inObjectOut = string.Empty;

        /// <summary>
        /// In Vec3's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inVec3Out = string.Empty;

        /// <summary>
        /// Execute this Action.
        /// Set the node scale.
        /// </summary>
        public override void ExecuteAction()
		{
			base.ExecuteAction();

            // Cleared first so a failed run leaves GetObject returning null.
            previousNode = null;
			if(inObject != null)
			{
				TBNode node = inObject.GetObject(inObjectOut);

				if(node == null)
				{
					SendError("No Node found (ActionSetNodeScaleScriptObject)");
				}
				else if(inVec3 != null)
				{
					Vector3 value = inVec3.GetVector(inVec3Out);
					// The node was null checked above, so its transform can be read below.
					previousNode = node;

					if(mode == ScriptLocalWorldMode.Local)
					{
						node.myTransform.localScale = ReaderUtils.CheckVectorForExtremes(value);
					}
					else
					{
						UIRoot root = node.GetComponentInParent<UIRoot>();
						// World mode needs the node to have a parent and a UIRoot above it. Both
						// are read with no check.
						Vector3 parentScale = node.myTransform.parent.lossyScale;

						Vector3 modifier = root.transform.lossyScale;
						// The parent's scale is expressed relative to the UIRoot. Example: parent
						// lossy 0.004, root 0.002 gives 2. A zero root axis makes it fall back to
						// 1.
						if(!(modifier.x == 0 ||
							modifier.y == 0 ||
							modifier.z == 0))
						{
							parentScale = new Vector3 (parentScale.x / modifier.x, parentScale.y / modifier.y, parentScale.z / modifier.z);
						}
						else
						{
							parentScale = Vector3.one;
						}

						// If any parent axis is zero the scale is left as it was, but
						// genericOutAction still runs. Example: target 1 with parent 2 gives a
						// local scale of 0.5.
						if(!(parentScale.x == 0 ||
							parentScale.y == 0 ||
							parentScale.z == 0))
						{
							Vector3 real = new Vector3 (value.x / parentScale.x, value.y / parentScale.y, value.z / parentScale.z);
							node.myTransform.localScale = ReaderUtils.CheckVectorForExtremes(real);
						}
					}

					ExecuteGenericOutAction ();
				}
				else
				{
					SendError("No Vector found (ActionSetNodeScaleScriptObject)");
				}
			}
			else 
			{
				SendError("No Node found (ActionSetNodeScaleScriptObject)");
			}
		}

        /// <summary>
        /// Get the node from the previous executed action.
        /// </summary>
        /// <param name="outValue">not used.</param>
        /// <returns>previous node.</returns>
        public override TBNode GetObject(String outValue)
        {
            return previousNode;
        }
    }
}
