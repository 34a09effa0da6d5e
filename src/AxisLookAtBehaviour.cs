using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Faces away from lookAt's forward, with the up direction taken from lookAt's frame so the
	/// roll follows the camera.
	/// </summary>
	public class AxisLookAtBehaviour : MonoBehaviour
	{
		public Transform controlledObject;
		
		public Transform lookAt;
		
		public bool reverseFace = false;

		public Axis axis = Axis.up;

		#region MonoBehaviour Functions
		/// <summary>
		///     Default the controlled object to this transform.
		/// </summary>
		private void Awake()
		{
			// Without an assigned object this transform is turned.
			if (controlledObject == null)
			{
				controlledObject = transform;
			}
		}
		#endregion

		public enum Axis {
			up, down, left , right, forward, back, 
		}
		
		public Vector3 GetAxis(Axis refAxis)
		{
			switch (refAxis)
			{
				case Axis.down:
					return Vector3.down;
				case Axis.forward:
					return Vector3.forward;
				case Axis.back:
					return Vector3.back;
				case Axis.left:
					return Vector3.left;
				case Axis.right:
					return Vector3.right;
				default:
					return Vector3.up;
			}
		}

		#region Frame-driven Methods

		/// <summary>
		///     Directly effect a change in Game Object rotation.
		/// </summary>
		private void Update()
		{
			
			// this vector is computed to place controlled object
			// at an aposed direction  
			Vector3 pos =  controlledObject.position
				+ (lookAt.rotation * ( reverseFace ? Vector3.forward: Vector3.back));
			
			// this vector is computed to avoid controlled object
			// to have a tilt
			Vector3 up = (lookAt.rotation * GetAxis(axis));
			
			// lookAt must be assigned, since Update reads it every frame without a check.
			controlledObject.LookAt(pos,up);
		}
		#endregion
	}
}
