/*
 * Like the limited variant but without angle clamps: each frame this object's own transform is
 * turned to face opposite lookAt's facing, or along it with reverseFace. Axes flagged frozen are
 * flattened out of the target point first. The controlledObject field is defaulted in Init, but
 * Update and ConstrainAxis work on transform.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class AxisRestrictedBehaviour : TBBase
	{
		public Transform controlledObject;
		
		public Transform lookAt;
		
		public bool reverseFace = false;

		public Axis axis = Axis.up;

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
			// A frozen coordinate is copied from this transform, so the look direction loses that
			// component. Freezing Y, for example, keeps the object level.
			vec = new Vector3( freezeXAxis? transform.position.x : vec.x,
			                  freezeYAxis? transform.position.y : vec.y, 
			                  freezeZAxis? transform.position.z : vec.z); 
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
				Vector3 pos =  transform.position
					+ (lookAt.rotation * ( reverseFace ? Vector3.forward: Vector3.back));
				
				// If necessary, restrict axis rotation
				pos = ConstrainAxis(pos); 
				
				 // LookAt here uses the world up, so roll is not taken from lookAt.
				 transform.LookAt(pos);
			}
		}
		#endregion
	}
}
