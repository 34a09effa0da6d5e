using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Partner of TCAnchor: sizes this object to relativeSize of its container's rect (a widget, a
	/// panel, a widget hierarchy or, without container, the camera's screen). A widget gets width and
	/// height, a panel its clip size, anything else its local scale.
	/// </summary>
	public class TCStretch : TCAnchorBase
	{
		public enum Style
		{
			None,
			Horizontal,
			Vertical,
			Both,
			BasedOnHeight,
		}

		public Style style = Style.None;
		public Vector2 relativeSize = Vector2.one;

		[ContextMenu("Reposition")]
		public override void RePosition()
		{
			base.RePosition();

			if (style == Style.None) return;
			// Like TCAnchor, an animated object is left alone while its animation plays.
			if (mAnim != null && mAnim.enabled && mAnim.isPlaying) return;

			bool useCamera = false;
			float adjustment = 1f;
			// The rect is measured in this object's parent space, the space its size is given in.
			Rect cr = GetContainerRect(myTransform.parent, ref useCamera, out adjustment);
			if (cr.x == -1 && cr.y == -1 && cr.width == -1 && cr.height == -1) return;

			// Camera rects are in pixels; the root's adjustment turns them into UI units.
			float rectWidth = cr.width * (useCamera ? adjustment : 1f);
			float rectHeight = cr.height * (useCamera ? adjustment : 1f);

			UIWidget widget = GetComponent<UIWidget>();
			UIPanel panel = widget == null ? GetComponent<UIPanel>() : null;
			Vector2 size;
			if (widget != null)
			{
				size = new Vector2(widget.width, widget.height);
			}
			else if (panel != null)
			{
				size = new Vector2(panel.baseClipRegion.z, panel.baseClipRegion.w);
			}
			else
			{
				size = new Vector2(myTransform.localScale.x, myTransform.localScale.y);
			}

			switch (style)
			{
				case Style.Horizontal:
					size.x = rectWidth * relativeSize.x;
					break;
				case Style.Vertical:
					size.y = rectHeight * relativeSize.y;
					break;
				case Style.Both:
					size.x = rectWidth * relativeSize.x;
					size.y = rectHeight * relativeSize.y;
					break;
				case Style.BasedOnHeight:
					// Both sides follow the height, so the share of the width does not depend on the
					// screen ratio.
					size.x = rectHeight * relativeSize.x;
					size.y = rectHeight * relativeSize.y;
					break;
			}

			if (widget != null)
			{
				widget.width = Mathf.RoundToInt(size.x);
				widget.height = Mathf.RoundToInt(size.y);
			}
			else if (panel != null)
			{
				Vector4 clip = panel.baseClipRegion;
				clip.z = size.x;
				clip.w = size.y;
				panel.baseClipRegion = clip;
			}
			else
			{
				myTransform.localScale = new Vector3(size.x, size.y, myTransform.localScale.z);
			}
		}
	}
}
