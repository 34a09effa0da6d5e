using System;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action set node position script object. 
    /// Allow an action to be executed to set the position of a node.
    /// </summary>
    public class ActionSetNodePositionScriptObject : ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InObject to set position.
		/// </summary>
		public ScriptObject inObject;

		/// <summary>
		/// InVec3 : position in vector3.
		/// </summary>
		public ScriptObject inVec3;

		/// <summary>
		/// Mode of position to apply.
		/// -Local: Use the local position.
		/// -World: Use the world position.
		/// </summary>
		public ScriptLocalWorldMode mode;

		/// <summary>
		/// SceneRoot, used to calculate position if world.
		/// </summary>
		public Transform sceneRoot;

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
        /// Set the node position, local or world depending on mode.
        /// </summary>
        public override void ExecuteAction()
		{
			base.ExecuteAction();

            // Cleared first so a failed lookup leaves GetObject returning null.
            previousNode = null;
			if(inObject != null)
			{
				TBNode node = inObject.GetObject(inObjectOut);

				// A missing node ends the block with no error and no genericOutAction.
				if(node)
				{
					previousNode = node;

					if(inVec3 != null)
					{
						Vector3 value = inVec3.GetVector(inVec3Out);

						if(mode == ScriptLocalWorldMode.Local)
						{
							// Local mode converts the value to Unity space and then clamps it.
							// World mode converts it relative to sceneRoot and does not clamp it.
							node.SetLocalPosition(ReaderUtils.CheckVectorForExtremes(ReaderUtils.ConvertPositionValueToUnity(value)));
						}
						else
						{
							node.SetGlobalPosition(ReaderUtils.ConvertPositionValueToGlobalUnity(value, sceneRoot));
						}

						ExecuteGenericOutAction ();
					}
					else
					{
						SendError("No Vector found (ActionSetNodePositionScriptObject)");
					}
				}
			}
			else 
			{
				SendError("No Node found (ActionSetNodePositionScriptObject)");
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
