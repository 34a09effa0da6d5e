/*
 * Scales a plane so it fills an orthographic camera's view. Init stores the plane's rendered size
 * on X and Z. Fit divides the camera's full height or width by that size. It then takes the other
 * axis from the real or virtual screen aspect ratio, chosen by the VirtualScreen letterbox and
 * widescreen settings.
 */
using UnityEngine;

namespace WelreNia
{
	/* 
	* Script is used to scale a plane to fill given camera
	* 
	* @sinze 29.08.2014
	*/
	public class FitPlaneToScreen : TBBase
	{
		public Camera fillTo;
		public float originalHeight = 1f;
		public float originalWidth = 1f;
		public float ortho = 1f;

		/* 
		* Save original plane values
		*/
		protected override void Init()
		{
			base.Init();
			// Renderer bounds are in world units, so these sizes include whatever scale the plane
			// had at Init.
			Bounds bounds = transform.GetComponent<Renderer>().bounds;
			originalWidth = bounds.size.x;
			originalHeight = bounds.size.z;
		}

		/* 
		* Do calculation and modify plane
		*/
		public void Fit()
		{
			// Fit can run before Init, so it makes sure the original sizes are stored first.
			EnsureInitialized();
			ortho = fillTo.orthographicSize;

			float relativeHeight = 1;
			float relativeWidth = 1;

			if (!VirtualScreen.Instance.IsLetterBoxTopBottom())
			{
				//left right
				relativeHeight = (fillTo.orthographicSize * 2) / originalHeight;

				if (VirtualScreen.Instance.wideScreenActive)
				{
					// For example, ortho size 5 and an original height of 10 give a height factor
					// of 1; a 1920x1080 screen then gives a width factor of about 1.78.
					relativeWidth = relativeHeight * (VirtualScreen.Instance.realScreenSize.x / VirtualScreen.Instance.realScreenSize.y);
				}
				else
				{
					relativeWidth = relativeHeight * (VirtualScreen.Instance.virtualScreenSize.x / VirtualScreen.Instance.virtualScreenSize.y);
				}
			}
			else
			{
				//top bottom
				float ortho = fillTo.orthographicSize * 2;

				// The full view width is the doubled ortho size times the real screen ratio, e.g.
				// 10 × 1.5 = 15.
				float screenWidth = ortho * VirtualScreen.Instance.realScreenRatio;

				relativeWidth = screenWidth / originalWidth;

				if (VirtualScreen.Instance.wideScreenActive && !VirtualScreen.Instance.fixedFourToThree)
				{
					relativeHeight = relativeWidth * (VirtualScreen.Instance.realScreenSize.y / VirtualScreen.Instance.realScreenSize.x);
				}
				else
				{
					relativeHeight = relativeWidth * (VirtualScreen.Instance.virtualScreenSize.y / VirtualScreen.Instance.virtualScreenSize.x);
				}
			}

			// X and Y take the width factor and Z takes the height factor, matching the X and Z
			// sizes stored in Init.
			transform.localScale = new Vector3(relativeWidth, relativeWidth, relativeHeight);
		}
	}
}
