using UnityEngine;

namespace WelreNia
{
	/* 
	* Script is used to position a gameobject to a camera in world space
	* 
	* Attention! Don't use for PositionTrackable. This breaks AR
	* 
	* @sinze 29.08.2014
	*/
	public class PositionToScreen : TBBase
	{
		public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center };

		public Camera positionTo;
		public Side side = Side.Center;

		public Vector3 screenPosition = new Vector3(0f, 0f, 0f);
		public Vector2 relativeScreenPosition = new Vector2(0f, 0f);

		/* 
		* Calculate world position and set object to position
		*/
		public void Fit()
		{
			// Relative position 0.5, 0.5 on a 1024x768 screen gives pixel 512, 384.
			screenPosition = new Vector3(VirtualScreen.Instance.realScreenSize.x * relativeScreenPosition.x,
											VirtualScreen.Instance.realScreenSize.y * relativeScreenPosition.y, 0);

			// The screen point's z is 0, which places the object at the camera plane.
			transform.position = positionTo.ScreenToWorldPoint(screenPosition);
		}
	}
}
