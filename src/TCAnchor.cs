using UnityEngine;

namespace WelreNia
{
	// UI system. We need something that scales at the same rate as the scene so that regardless of NPR themes and
	// assets are always within their corresponding container.
	public class TCAnchor : TCAnchorBase 
	{
		// How to figure out the relative height or width.
		public enum RelativeOffsetSource
		{
			Default,
			Width,
			Height,
			Switched,
			WidthOnly,
			HeightOnly,
		}
		
		// Type of side to attach the object to.
		public enum Side
		{
			BottomLeft,
			Left,
			TopLeft,
			Top,
			TopRight,
			Right,
			BottomRight,
			Bottom,
			Center,
		}
		
		public RelativeOffsetSource relativeOffsetSource;
		// Side to attach to. It's essentially the pivot point for the operation.
		public Side side = Side.Center;
		
		// How much should the attached object's position be offset from the side depending on the attached
		// object's width and height.
		// This is fed to the GetContainerRect function which then calculates the position of this GameObject
		// based on it's parent's boundaries.
		public Vector2 relativeOffset = Vector2.zero;
		
		// Pixel offset to apply regardless of the attached object's size.
		public Vector2 pixelOffset = Vector2.zero;
		public bool anchorZ = false;
		
		// Repositions the slide the same regardless of the slide's size.
		public Vector3 additionalOffset = Vector2.zero;
		
		[ContextMenu("Reposition")]
		// Repositions this GameObject based on the sidse, offsets and anchors supplied.
		override
		public void RePosition ()
		{
			if (this.debugFlag) UnityEngine.Debug.LogWarning("Repositioning again");
			// Runs initialisation before mAnim and container are read.
			base.RePosition();

			// Don't proceed if we're in play mode and this object or the parent object is animated.
			if (this.mAnim != null && this.mAnim.enabled && this.mAnim.isPlaying) return;
			
			// Get the Rect for the current container (UI slide).
			bool useCameraPos = false;
			float adjustment = 1;
			// Bounds are measured in the container parent's space. With no container,
			// GetContainerRect falls back to the camera rect.
			Transform parent = container != null ? container.transform.parent : null;
			// Rectangle parameters for the attached object / container object.
			Rect cr = GetContainerRect(parent, ref useCameraPos, out adjustment);

			// If no boundaries were found, do no further anchoring.
			if (cr.x == -1 && cr.y == -1 && cr.width == -1 && cr.height == -1) return;
			
			// Calculate the middle points of the rectangle.
			float centerWidth = (cr.xMin + cr.xMax) * 0.5f;
			float centerHeight = (cr.yMin + cr.yMax) * 0.5f;
			
			// Get the Vector3 object with the supplied side as the origin.
			// Default will the the center of the rectangle.
			Vector3 localPos = new Vector3(centerWidth, centerHeight, 0f);
			// The centre is already the default, so only the other sides need resolving.
			if (side != Side.Center)
			{
				if (side == Side.Right ||
					side == Side.TopRight ||
					side == Side.BottomRight)
				{
					localPos.x = cr.xMax;
				}
				// If one of the 3 center sides.
				else if (side == Side.Top || side == Side.Center || side == Side.Bottom)
				{
					localPos.x = centerWidth;
				}
				// TopLeft, Left, BottomLeft.
				else
				{
					localPos.x = cr.xMin;
				}
				
				if (side == Side.Top || side == Side.TopRight ||
					side == Side.TopLeft)
				{
					localPos.y = cr.yMax;
				}
				// If one of the 3 center sides.
				else if (side == Side.Left || side == Side.Center ||
					side == Side.Right)
				{
					localPos.y = centerHeight;
				}
				// BottomLeft, Bottom, BottomRight.
				else
				{
					localPos.y = cr.yMin;
				}
			}
			
			// Calculate the width and the height of the boundary rectangle,
			float localWidth = (cr.width);
			float localHeight = (cr.height);
			// Different ways to do relative offset.
			switch (relativeOffsetSource)
			{
				// WidthOnly and HeightOnly offset like Default. They differ only in which axis
				// keeps its current position at the end.
				case RelativeOffsetSource.Default:
				case RelativeOffsetSource.WidthOnly:
				case RelativeOffsetSource.HeightOnly:
					localPos.x += pixelOffset.x + (relativeOffset.x * localWidth);
					localPos.y += pixelOffset.y + (relativeOffset.y * localHeight);
					break;
				// Height scales both offsets by the height, e.g. relativeOffset (0.1,0.1) on a
				// 1000x500 rect adds 50 to each axis.
				case RelativeOffsetSource.Height:
					localPos.x += pixelOffset.x + (relativeOffset.x * localHeight);
					localPos.y += pixelOffset.y + (relativeOffset.y * localHeight);
					break;
				// Switched crosses the axes: x is scaled by height and y by width.
				case RelativeOffsetSource.Switched:
					localPos.x += pixelOffset.x + (relativeOffset.x * localHeight);
					localPos.y += pixelOffset.y + (relativeOffset.y * localWidth);
					break;
				case RelativeOffsetSource.Width:
					localPos.x += pixelOffset.x + (relativeOffset.x * localWidth);
					localPos.y += pixelOffset.y + (relativeOffset.y * localWidth);
					break;
				default:
					break;
			}
			// If using camera position object,
			if (useCameraPos)
			{
				if (uiCamera.orthographic)
				{
					// This is so that we don't get stuff off by 1/2 a pixel.
					localPos.x = Mathf.Round(localPos.x);
					localPos.y = Mathf.Round(localPos.y);
				}
				
				// Keeps the object's current depth from the camera when turning the screen point
				// back into world space.
				localPos.z = this.uiCamera.WorldToScreenPoint(this.myTransform.position).z;
				localPos = uiCamera.ScreenToWorldPoint(localPos);
			}
			else
			{
				// Rounded in container space before transforming, so positions land on whole
				// units.
				localPos.x = Mathf.Round(localPos.x);
				localPos.y = Mathf.Round(localPos.y);
				// A panel's own transform takes precedence over the container parent's transform.
				if (this.container.GetComponent<UIPanel>() != null)
				{
					localPos = this.container.GetComponent<UIPanel>().cachedTransform.TransformPoint(localPos);
				}
				else if(this.container != null)
				{
					Transform t = this.container.transform.parent;
					if (t != null) localPos = t.TransformPoint(localPos);
				}
				
				// Keeps this object's own world z unless anchorZ overrides it below.
				localPos.z = this.myTransform.position.z;
			}
			
			if (this.anchorZ && this.container != null)
			{
				localPos.z = this.container.transform.position.z;
			}
			
			// With an orthographic camera the result is taken into parent space and rounded to
			// whole units.
			if (useCameraPos && uiCamera.orthographic && myTransform.parent != null)
			{
				localPos = myTransform.parent.InverseTransformPoint(localPos);
				localPos.x = Mathf.RoundToInt(localPos.x);
				localPos.y = Mathf.RoundToInt(localPos.y);
				// Writes only on change, so the transform is not dirtied every call.
				if (myTransform.localPosition != localPos)
				{
					// HeightOnly keeps the current x and WidthOnly keeps the current y.
					if (this.relativeOffsetSource == RelativeOffsetSource.HeightOnly)
					{
						localPos.x = this.myTransform.localPosition.x;
					}
					else if (this.relativeOffsetSource == RelativeOffsetSource.WidthOnly)
					{
						localPos.y = this.myTransform.localPosition.y;
					}
					myTransform.localPosition = localPos;
				}
			}
			else if (myTransform.position != localPos)
			{
				if (this.relativeOffsetSource == RelativeOffsetSource.HeightOnly)
				{
					localPos.x = this.myTransform.position.x;
				}
				else if (this.relativeOffsetSource == RelativeOffsetSource.WidthOnly)
				{
					localPos.y = this.myTransform.position.y;
				}
				myTransform.position = localPos;
			}
			// Added in local space on every call, after the anchored position has been written.
			myTransform.localPosition += this.additionalOffset;
		}
	}
}
