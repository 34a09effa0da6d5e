using System;
using UnityEngine;

namespace WelreNia
{
    /// <summary>
    /// Action set node rotation script object. 
    /// Allow an action to be executed to set the rotation of a node.
    /// </summary>
    public class ActionSetNodeRotationScriptObject : ActionScriptObject
	{
		[Header("In")]
		/// <summary>
		/// InObject to set rotation.
		/// </summary>
		public ScriptObject inObject;

		/// <summary>
		/// Quaternion: rotation in quaternion.
		/// </summary>
		public ScriptObject inQuat;

		/// <summary>
		/// Mode of rotation to apply.
		/// -Local: Use the local rotation.
		/// -World: Use the world rotation.
		/// </summary>
		public ScriptLocalWorldMode mode;

		/// <summary>
		/// the previous node that was cached before executing the action.
		/// </summary>
		public TBNode previousNode;

        /// <summary>
        /// In node's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inObjectOut = string.Empty;

        /// <summary>
        /// In quat's Out values, used to fetch specific data from links.
        /// See ScriptObject GetString() for a better idea on how it works.
        /// </summary>
        public string inQuatOut = string.Empty;

        /// <summary>
        /// Execute this Action.
        /// Set the node rotation, local or world depending on mode.
        /// </summary>
        public override void ExecuteAction()
		{
			base.ExecuteAction();

			// previousNode is not cleared, so after a failed run GetObject still returns the node
			// from an earlier run.
			if(inObject != null)
			{
				TBNode node = inObject.GetObject(inObjectOut);

				// A missing node ends the block with no error and no genericOutAction.
				if(node)
				{
					previousNode = node;

					if(inQuat != null)
					{
						Quaternion value = inQuat.GetQuaternion(inQuatOut);

						if(mode == ScriptLocalWorldMode.Local)
						{
							// The quaternion is converted to Unity space in both modes; only which
							// transform property is written changes.
							node.myTransform.localRotation = ReaderUtils.ConvertQuaternionToUnity(value);
						}
						else
						{
							node.myTransform.rotation = ReaderUtils.ConvertQuaternionToUnity(value);
						}

						ExecuteGenericOutAction ();
					}
					else
					{
						SendError("No Quat found (ActionSetNodeRotationScriptObject)");
					}
				}
			}
			else 
			{
				SendError("No Node found (ActionSetNodeRotationScriptObject)");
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
