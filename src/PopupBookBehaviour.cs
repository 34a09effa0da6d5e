/*
 * Rotates this object each frame according to mode while lookAt is set. Normal leaves it alone.
 * AroundAllAxis copies lookAt's facing and up. The single-axis modes derive an angle from lookAt's
 * position projected through MathTCUtils.ProjectPointOnPlane, optionally clamp it to
 * rotationLimit, and write it as the local rotation.
 */
using UnityEngine;

namespace WelreNia
{
	public class PopupBookBehaviour : TBBase
	{
		
		public Transform lookAt;
		
		public PopupMode mode = PopupMode.Normal;

		public bool clampRotation = false;

		/// <summary>
		/// Used only when clampRotation is set; x is the lower and y the upper bound, in degrees.
		/// </summary>
		public Vector2 rotationLimit = Vector2.zero;

		public enum PopupMode {
			Normal, AroundAllAxis, AroundXAxis, AroundYAxis, AroundZAxis,
		}

		#region Rotations
		private void RotateBillboard()
		{
			// The target lies one unit along lookAt's forward, so this object ends up with
			// lookAt's orientation.
			Vector3 pos = myTransform.position + (lookAt.rotation * Vector3.forward);
			myTransform.LookAt(pos, lookAt.transform.rotation * Vector3.up);
		}

		private void RotateBillboardXOnly()
		{
			Vector3 projectedForward = MathTCUtils.ProjectPointOnPlane(Vector3.right,
			                                                           new Vector3(0.0f,0.0f,myTransform.position.z),
			                                                           lookAt.position);
			// Vector3.Angle is between 0 and 180, so subtracting 90 gives -90 to 90. A projection
			// pointing straight down yields -90, and one at right angles to down yields 0.
			float angle = Vector3.Angle(projectedForward,Vector3.down) - 90;
			if(clampRotation)
			{
				if(	angle < rotationLimit.x)
					angle = rotationLimit.x;
				if(	angle > rotationLimit.y)
					angle = rotationLimit.y;
			}
			
			// Written as local rotation, so the angle is relative to the parent.
			myTransform.localRotation = new Quaternion {eulerAngles = new Vector3(angle, 0, 0)};
		}
		
		private void RotateBillboardYOnly()
		{
			Vector3 projectedForward = MathTCUtils.ProjectPointOnPlane(Vector3.up,
			                                                           new Vector3(0.0f,0.0f,myTransform.position.z),
			                                                           lookAt.position);
			float angle = Vector3.Angle(projectedForward,Vector3.right) - 90;
			if(clampRotation)
			{
				if(	angle < rotationLimit.x)
					angle = rotationLimit.x;
				if(	angle > rotationLimit.y)
					angle = rotationLimit.y;
			}
			
			myTransform.localRotation = new Quaternion {eulerAngles = new Vector3(0, angle, 0)};
		}
		
		private void RotateBillboardZOnly()
		{
			
			// A target on the z axis gets the identity rotation before any projection.
			if (lookAt.position.x == 0 && lookAt.position.y == 0)
			{
				myTransform.localRotation = Quaternion.identity;
				return;
			}
			
			Vector3 projectedForward = MathTCUtils.ProjectPointOnPlane(Vector3.forward,
			                                                           new Vector3(0.0f,0.0f,myTransform.position.z),
			                                                           lookAt.position);
			float angle = Vector3.Angle(projectedForward,Vector3.down);
			// Vector3.Angle has no sign. The cross product's z is positive when the projected x is
			// negative, which flips the angle. For example, a vector pointing left of down at 90
			// degrees becomes -90, giving a range of -180 to 180.
			angle = Vector3.Cross(Vector3.up,projectedForward).z > 0 ? -angle : angle;
			
			if(clampRotation)
			{
				if(	angle < rotationLimit.x)
					angle = rotationLimit.x;
				if(	angle > rotationLimit.y)
					angle = rotationLimit.y;
			}
			
			myTransform.localRotation = new Quaternion {eulerAngles = new Vector3(0, 0, angle)};
		}

		#endregion

		private void Update()
		{
			if (lookAt)
			{
				switch (mode)
				{
				case PopupMode.Normal:
					break;
				case PopupMode.AroundAllAxis :
					RotateBillboard();
					break;
				case PopupMode.AroundXAxis :
					RotateBillboardXOnly();
					break;
				case PopupMode.AroundYAxis :
					RotateBillboardYOnly();
					break;
				case PopupMode.AroundZAxis :
					RotateBillboardZOnly();
					break;
				}
			}
		}
	}
}
