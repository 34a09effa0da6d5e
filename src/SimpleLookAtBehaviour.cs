using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// The object's forward is set opposite to lookAt's forward, and its up matches lookAt's up.
	/// lookAt must be assigned.
	/// </summary>
	public class SimpleLookAtBehaviour : TBBase
	{
		public Transform controlledObject;
		
		public Transform lookAt;
		
		#region Field Vector3
		protected override void Init()
		{
			base.Init();
			if (controlledObject == null)
			{
				controlledObject = transform;
			}
		}
		#endregion
		
		#region Frame-driven Methods
		/// <summary>
		///     Directly effect a change in Game Object rotation.
		/// </summary>
		private void Update()
		{
			// computing a new front vector based on tracker rotation from the original one (Vector3.back)
			Vector3 newvector = (lookAt.rotation * Vector3.back);
			// computing a new up vector based on tracker rotation from the original one (Vector3.up)
			Vector3 newup = (lookAt.rotation * Vector3.up);
			// The object faces back toward the tracker and keeps the same roll.
			controlledObject.LookAt(controlledObject.position + newvector, newup);
		}
		#endregion
	}
}
