/*
 * Places a perspective camera for a scene region. SetupCamera copies the virtual screen size and
 * ratio. SetPosition then picks landscape or portrait, sets the camera's Z and field of view, and
 * slides the camera along Y or X by a share of the region offset that grows with the screen ratio.
 * Unless AR is active, the physics chamber is then shifted by that offset. The viewport and
 * visible rectangles are built lazily and cached until SetupCamera or SetPosition marks them stale
 * again.
 */
using UnityEngine;

namespace WelreNia {
	public class RegionCamera : TBBase {

		public PhysicsChamber physicChamber;
		public Vector2 screenSize = Vector2.zero;

		public Vector2 region = Vector2.zero;

		public Vector2 sceneSize = Vector2.zero;

		private Camera myCamera;

		public float landscapeZPosition = -2536.362f;
		public float portraitZPosition = -3380.985f;

		private const float fourToThreeRatio = 1.33333333333333333333333333f;
		private const float sixteenToNineRatio = 1.7777777777777777777777f;
		private const float threeToFourRatio = 0.75f;
		private const float nineToSixteenRatio = 0.5625f;

		private Rect viewPort = new Rect(0, 0, 0, 0);
		private Rect visibleRect = new Rect(0, 0, 0, 0);

		/// <summary>
		/// Set by SetupCamera and SetPosition; GetVisibleRect and GetViewPort rebuild both
		/// rectangles only while it is true.
		/// </summary>
		private bool needsRecalculate = true;
		private float realScreenRatio = 1;

		public ARModel arModel;
		/// <summary>
		/// Field of view for the unclamped virtual screen; SetPosition may give the camera a
		/// different one on narrow or super-wide screens.
		/// </summary>
		public float realFov = 1;

		protected override void Init()
		{
			base.Init();

			if (myCamera == null)
			{
				myCamera = GetComponent<Camera>();
			}
		}

		public void SetupCamera(Vector2 sceneSize, Vector2 screenRegion)
		{
			screenSize = VirtualScreen.Instance.virtualScreenSize;
			realScreenRatio = VirtualScreen.Instance.realScreenRatio;
			this.region = screenRegion;
			this.sceneSize = sceneSize;
			SetPosition();

			// In AR mode the physics chamber is left where it is.
			if (!arModel.IsARActive())
			{
				// Landscape only when both screen and scene are wider than tall; the chamber then
				// follows the camera's Y offset, otherwise its X offset, converted to physics
				// units.
				if (!IsPortrait(screenSize) && !IsPortrait(sceneSize))
				{
					physicChamber.AdjustToScreenRegion(new Vector2(0, PhysicsSceneCoordinator.Instance.ConvertPixelSizeToPhysics(myTransform.localPosition.y)));
				}
				else
				{
					physicChamber.AdjustToScreenRegion(new Vector2(PhysicsSceneCoordinator.Instance.ConvertPixelSizeToPhysics(myTransform.localPosition.x), 0));
				}
			}
			needsRecalculate = true;
		}

		private bool IsPortrait(Vector2 view)
		{
			return Ratio(view) < 1;
		}

		public void SetPosition()
		{
			// Nothing is placed until the scene has a nonzero size, and the dirty flag is left as
			// it was.
			if (sceneSize.x == 0 || sceneSize.y == 0)
			{
				return;
			}
			needsRecalculate = true;
			if (!IsPortrait(screenSize) && !IsPortrait(sceneSize))
			{
				myTransform.SetLocalPositionZ(landscapeZPosition);
				float ratio = Ratio(screenSize);
				// Frustum height is 2048 / ratio, e.g. 1536 at 4:3 or 1152 at 16:9, seen from
				// distance -Z.
				realFov = GetFOV(2048f / ratio, -myTransform.localPosition.z);

				if (VirtualScreen.Instance.smallerThanFourToThree)
				{
					myCamera.fieldOfView = GetFOV(1536 * (fourToThreeRatio / realScreenRatio), -myTransform.localPosition.z);
				}
				else
				{
					myCamera.fieldOfView = realFov;
				}

				float maxRatio = sixteenToNineRatio - fourToThreeRatio;
				// Blend factor: 4:3 gives (1.778 - 1.333) / 0.444 = 1, then 1 - 1 = 0; 16:9 gives
				// 0, then 1. Values outside are clamped to 0..1, so the camera moves the full
				// offset only at 16:9 and wider.
				float newRation = (sixteenToNineRatio - Ratio(screenSize)) / maxRatio;
				newRation = 1 - newRation;
				if (newRation > 1)
				{
					newRation = 1;
				}
				else if (newRation < 0)
				{
					newRation = 0;
				}
				myTransform.SetLocalPositionY(newRation * (sceneSize.y / 8f - this.region.y));
			}
			else
			{
				myTransform.SetLocalPositionZ(portraitZPosition);
				realFov = GetFOV(2048, -myTransform.localPosition.z);

				if (VirtualScreen.Instance.fixedFourToThree)
				{
					myCamera.fieldOfView = GetFOV(2048 * (threeToFourRatio / realScreenRatio), -myTransform.localPosition.z);
				}
				else if (VirtualScreen.Instance.isSuperWideScreen)
				{
					myCamera.fieldOfView = GetFOV(2048 * (nineToSixteenRatio / realScreenRatio), -myTransform.localPosition.z);
				}
				else
				{
					myCamera.fieldOfView = realFov;
				}

				float maxRatio = 3f / 16f;
				// Same blend for portrait: 3:4 gives (0.75 - 0.5625) / 0.1875 = 1, so no offset;
				// 9:16 gives the full offset along negative X.
				float newRation = (Ratio(screenSize) - nineToSixteenRatio) / maxRatio;
				newRation = 1 - newRation;
				if (newRation > 1)
				{
					newRation = 1;
				}
				else if (newRation < 0)
				{
					newRation = 0;
				}
				myTransform.SetLocalPositionX(-newRation * (sceneSize.x / 8f - region.x));
			}
		}

		public Rect GetVisibleRect()
		{
			if (needsRecalculate)
			{
				RecalculateRects();
			}
			return visibleRect;
		}

		public Rect GetViewPort()
		{
			if (needsRecalculate)
			{
				RecalculateRects();
			}
			return viewPort;
		}

		private void RecalculateRects()
		{
			// The flag is cleared first, and the viewport is built before the visible rectangle
			// because the visible rectangle starts as a copy of it.
			needsRecalculate = false;

			RecalculateViewPort();

			RecalculateVisibleRect();
		}

		private void RecalculateVisibleRect()
		{
			visibleRect = viewPort;

			if (IsPortrait(screenSize))
			{
				float maxRatio = 3f / 16f;
				float newRation = (Ratio(screenSize) - nineToSixteenRatio) / maxRatio;
				newRation = 1 - newRation;
				if (newRation > 1)
				{
					newRation = 1;
				}
				else if (newRation < 0)
				{
					newRation = 0;
				}
				visibleRect.x = newRation * region.x;

				// Super-wide: a 9:16 strip of the scene's height, with its height taken from the
				// real ratio and centered vertically.
				if (VirtualScreen.Instance.wideScreenActive && VirtualScreen.Instance.isSuperWideScreen)
				{
					visibleRect.width = sceneSize.y * nineToSixteenRatio;
					visibleRect.height = visibleRect.width / realScreenRatio;
					visibleRect.y = (visibleRect.height - sceneSize.y) / -2f;
				}
				else
				{
					visibleRect.y = region.y;
					visibleRect.height = sceneSize.y;

					if (VirtualScreen.Instance.biggerThanSixteenToNine)
					{
						visibleRect.width = sceneSize.y * nineToSixteenRatio;
					}
					else
					{
						visibleRect.width = sceneSize.y * realScreenRatio;
					}
				}
			}
			else
			{
				float maxRatio = sixteenToNineRatio - fourToThreeRatio;
				float newRation = (sixteenToNineRatio - Ratio(screenSize)) / maxRatio;
				newRation = 1 - newRation;
				if (newRation > 1)
				{
					newRation = 1;
				}
				else if (newRation < 0)
				{
					newRation = 0;
				}
				visibleRect.y = newRation * region.y;

				if (VirtualScreen.Instance.wideScreenActive && VirtualScreen.Instance.isSuperWideScreen)
				{
					// Example: scene width 2048 gives height 1152 and width 1152 times the real
					// ratio; x is minus half the excess over 2048, which centers it.
					visibleRect.height = sceneSize.x * nineToSixteenRatio;
					visibleRect.width = visibleRect.height * realScreenRatio;
					visibleRect.x = (visibleRect.width - sceneSize.x) / -2f;
				}
				else
				{
					visibleRect.x = region.x;
					visibleRect.width = sceneSize.x;

					if (VirtualScreen.Instance.biggerThanSixteenToNine)
					{
						visibleRect.height = sceneSize.x / sixteenToNineRatio;
					}
					else
					{
						visibleRect.height = sceneSize.x / realScreenRatio;
					}
				}
			}
		}

		private void RecalculateViewPort()
		{
			float curRatio = 1;
			// The real screen ratio is used only when widescreen is active and the 4:3 lock is
			// off.
			if (!VirtualScreen.Instance.wideScreenActive || VirtualScreen.Instance.fixedFourToThree)
			{
				curRatio = Ratio(screenSize);
			}
			else
			{
				curRatio = Ratio(VirtualScreen.Instance.realScreenSize);
			}

			if (IsPortrait(screenSize))
			{
				viewPort = new Rect(region.x, region.y, sceneSize.y * curRatio, sceneSize.y);
			}
			else
			{
				viewPort = new Rect(region.x, region.y, sceneSize.x, sceneSize.x / curRatio);
			}
		}

		private float Ratio(Vector2 view)
		{
			// Zero height returns 0, which IsPortrait treats as portrait.
			if (view.y != 0)
			{
				return view.x / view.y;
			}
			return 0;
		}

		private float GetFrustumHeight(float distance)
		{
			return 2f * distance * Mathf.Tan(myCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
		}

		private float GetDistance(float frustumHeight, float fov)
		{
			return Mathf.Abs(frustumHeight * 0.5f / Mathf.Tan(fov * 0.5f * Mathf.Deg2Rad));
		}

		private float GetFOV(float frustumHeight, float distance)
		{
			// Vertical field of view in degrees, 2 * atan(h / 2 / d); GetDistance inverts it.
			return 2.0f * Mathf.Atan(frustumHeight * 0.5f / distance) * Mathf.Rad2Deg;
		}

		private float ConvertToHeight(float frustumWidth)
		{
			return frustumWidth / myCamera.aspect;
		}

		private float ConvertToWidth(float frustumHeight)
		{
			return frustumHeight * myCamera.aspect;
		}
	}
}
