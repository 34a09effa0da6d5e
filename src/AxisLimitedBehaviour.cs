/*
 * Turns the controlled object each frame to face along the reverse, or with reverseFace the
 * forward, of lookAt's facing, so the two face each other. Frozen axes are flattened out of the
 * target point before LookAt. The resulting Euler angles are then clamped per axis through
 * MathTCUtils.ClampAngle. Nothing happens while lookAt is unset.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class AxisLimitedBehaviour : TBBase
	{
		public Transform controlledObject;
		
		public Transform lookAt;
		
		public bool reverseFace = false;

		public Axis saxis = Axis.forward;

		public Axis axis = Axis.up;

		public Axis caxis = Axis.right;
		
		/// <summary>
		/// Each limit Vector2 passes its x and y to ClampAngle as the two bounds for that Euler
		/// axis.
		/// </summary>
		public Vector2 XRotationLimit = Vector2.zero;

		public Vector2 YRotationLimit = Vector2.zero;

		public Vector2 ZRotationLimit = Vector2.zero;
		
		public bool freezeXAxis = false;
		public bool freezeYAxis = false;
		public bool freezeZAxis = false;
		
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
		
		public Vector3 ConstrainAxis(Vector3 vec)
		{
			// Init may not have run yet when this is called from outside, and it is what defaults
			// controlledObject to this transform.
			EnsureInitialized();
			// A frozen axis takes the object's own coordinate, so the look direction has no
			// component on it. For example, with freezeYAxis the target stays at the object's
			// height and LookAt produces no pitch.
			vec = new Vector3( freezeXAxis? controlledObject.position.x : vec.x,
			                  freezeYAxis? controlledObject.position.y : vec.y, 
			                  freezeZAxis? controlledObject.position.z : vec.z); 
			return vec;
		}

		#region Frame-driven Methods

		/// <summary>
		///     Directly effect a change in Game Object rotation.
		/// </summary>
		private void Update()
		{
			if (lookAt)
			{
				// this vector is computed to place controlled object
				// at an aposed direction  
				Vector3 pos =  controlledObject.position
					+ (lookAt.rotation * ( reverseFace ? Vector3.forward: Vector3.back));
				
				// If necessary, restrict axis rotation
				pos = ConstrainAxis(pos); 
				
				 controlledObject.LookAt(pos);
				// we limit the Euler angles
				float zrot = MathTCUtils.ClampAngle(controlledObject.eulerAngles.x, XRotationLimit.x, XRotationLimit.y);
				float yrot = MathTCUtils.ClampAngle(controlledObject.eulerAngles.y, YRotationLimit.x, YRotationLimit.y);
				float xrot = MathTCUtils.ClampAngle(controlledObject.eulerAngles.z, ZRotationLimit.x, ZRotationLimit.y);
				controlledObject.eulerAngles = new Vector3(zrot,yrot,xrot);
			}
		}
		#endregion
	}
}
