/*
 * Hands its size and a new region position to a region camera, which is taken from the parent
 * scene coordinator when none is assigned.
 */
using UnityEngine;

namespace WelreNia {
	public class RegionNode : TBBase {
		public RegionCamera regionCamera;
		public Vector2 size = Vector2.one;

		protected override void Init()
		{
			base.Init();
			if (regionCamera == null)
			{
				regionCamera = GetComponentInParent<TBSceneCoordinator>().regionCamera;
			}
		}

		public void PositionRegion(Vector2 newPos)
		{
			regionCamera.SetupCamera(size, newPos);
		}
	}
}
