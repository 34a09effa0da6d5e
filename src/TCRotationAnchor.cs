using UnityEngine;

namespace WelreNia
{
	public class TCRotationAnchor : TCAnchorBase 
	{
		public float relativeOffset=0.0f;

		override
		public void RePosition ()
		{
			base.RePosition();

			// Don't proceed if we're in play mode and this object or the parent object is animated.
			if (this.mAnim != null && this.mAnim.enabled && this.mAnim.isPlaying) return;

			// Needs a container. Example: container angle 90 with relativeOffset -90 gives 0,
			// while x and y angles are kept.
			float angle = container.transform.eulerAngles.z;

			myTransform.eulerAngles = new Vector3(myTransform.eulerAngles.x, myTransform.eulerAngles.y, angle + relativeOffset);

		}
	}
}
