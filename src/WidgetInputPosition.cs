using System;
using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Follows a press on this object's widget. NGUI's UICamera sends OnPress and OnDrag here; the
	/// press point is kept in the widget's local space and handed out as texture pixels or as an
	/// offset from the widget's top-left corner.
	/// </summary>
	public class WidgetInputPosition : MonoBehaviour
	{
		public event Action PressedDown;
		public event Action PressedUp;
		public event Action PositionChanged;

		// True: while pressed the finger is read every frame and a move raises PositionChanged.
		// False: only the drags NGUI reports raise it.
		public bool usePressedMethod = true;

		private bool pressed;
		private Camera eventCamera;
		private Vector2 screenPosition;
		private Vector3 localPosition;

		void OnPress(bool isPressed)
		{
			if (UICamera.currentCamera != null)
			{
				eventCamera = UICamera.currentCamera;
			}
			SetScreenPosition(UICamera.lastEventPosition);
			pressed = isPressed;
			if (isPressed)
			{
				if (PressedDown != null) PressedDown();
			}
			else
			{
				if (PressedUp != null) PressedUp();
			}
		}

		void OnDrag(Vector2 delta)
		{
			if (!pressed || usePressedMethod) return;
			SetScreenPosition(UICamera.lastEventPosition);
			if (PositionChanged != null) PositionChanged();
		}

		void Update()
		{
			if (!pressed || !usePressedMethod) return;
			Vector2 current = Input.mousePosition;
			if (current == screenPosition) return;
			SetScreenPosition(current);
			if (PositionChanged != null) PositionChanged();
		}

		void OnDisable()
		{
			pressed = false;
		}

		/// <summary>
		/// The press point in pixels of the widget's texture (a UITexture's mainTexture, otherwise one
		/// pixel a widget unit), counted from the bottom-left as GetPixels indexes them, kept inside
		/// the texture.
		/// </summary>
		public Vector2 GetTexturePosition()
		{
			Vector3 min, max;
			GetLocalRect(out min, out max);
			Vector2 size = new Vector2(max.x - min.x, max.y - min.y);
			Vector2 pixels = size;
			UITexture uiTexture = GetComponent<UITexture>();
			if (uiTexture != null && uiTexture.mainTexture != null)
			{
				pixels = new Vector2(uiTexture.mainTexture.width, uiTexture.mainTexture.height);
			}
			float x = size.x > 0 ? (localPosition.x - min.x) * pixels.x / size.x : 0f;
			float y = size.y > 0 ? (localPosition.y - min.y) * pixels.y / size.y : 0f;
			return new Vector2(Mathf.Clamp(x, 0f, Mathf.Max(0f, pixels.x - 1f)), Mathf.Clamp(y, 0f, Mathf.Max(0f, pixels.y - 1f)));
		}

		/// <summary>
		/// The press point from the widget's top-left corner in its own units (y negative
		/// downwards), as hotspots are placed.
		/// </summary>
		public Vector2 GetWidgetRealPosition()
		{
			Vector3 min, max;
			GetLocalRect(out min, out max);
			return new Vector2(localPosition.x - min.x, localPosition.y - max.y);
		}

		/// <summary>
		/// GetWidgetRealPosition times the widget's scale: the same offset in its parent's units.
		/// </summary>
		public Vector2 GetWidgetScaledPosition()
		{
			Vector2 real = GetWidgetRealPosition();
			Vector3 scale = transform.localScale;
			return new Vector2(real.x * scale.x, real.y * scale.y);
		}

		private void SetScreenPosition(Vector2 screen)
		{
			screenPosition = screen;
			Camera cam = eventCamera != null ? eventCamera : NGUITools.FindCameraForLayer(gameObject.layer);
			if (cam == null) return;
			Vector3 world = cam.ScreenToWorldPoint(new Vector3(screen.x, screen.y, cam.WorldToScreenPoint(transform.position).z));
			localPosition = transform.InverseTransformPoint(world);
		}

		/// <summary>
		/// The widget's rectangle in local space (bottom-left, top-right); without a widget the box
		/// collider's.
		/// </summary>
		private void GetLocalRect(out Vector3 min, out Vector3 max)
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				Vector3[] corners = widget.localCorners;
				min = corners[0];
				max = corners[2];
				return;
			}
			BoxCollider box = GetComponent<BoxCollider>();
			if (box != null)
			{
				min = box.center - box.size * 0.5f;
				max = box.center + box.size * 0.5f;
				return;
			}
			min = max = Vector3.zero;
		}
	}
}
