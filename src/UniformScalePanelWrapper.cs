using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Keeps a clipping panel evenly scaled under a node that may be stretched unevenly (scratch
	/// areas, scrolling text). The panel's transform takes the uneven part of the scale above it
	/// out; its clip region and the content under BottomTransform put it back, so the content and
	/// the clipped area look as before.
	/// </summary>
	public class UniformScalePanelWrapper : MonoBehaviour
	{
		public UIPanel Panel;
		// The content root, a child of Panel.
		public Transform BottomTransform;
		public UIScrollView scrollview;
		// Clip region (centre x, y, width, height) as the node's data gives it, unscaled.
		public Vector4 originalClippingRegion;

		/// <summary>
		/// With correct set the panel is made evenly scaled; without, the plain unscaled setup is
		/// restored.
		/// </summary>
		public void CorrectingScale(bool correct)
		{
			Transform panelTransform = Panel.transform;
			Vector3 above = panelTransform.parent != null ? panelTransform.parent.lossyScale : Vector3.one;
			float sx = Mathf.Abs(above.x);
			float sy = Mathf.Abs(above.y);
			Vector2 uneven = Vector2.one;
			if (correct && sx > 0f && sy > 0f)
			{
				// The smaller axis stays as it is; the other carries the uneven factor.
				float uniform = Mathf.Min(sx, sy);
				uneven = new Vector2(sx / uniform, sy / uniform);
			}

			panelTransform.localScale = new Vector3(1f / uneven.x, 1f / uneven.y, 1f);
			Panel.baseClipRegion = new Vector4(originalClippingRegion.x * uneven.x, originalClippingRegion.y * uneven.y,
				originalClippingRegion.z * uneven.x, originalClippingRegion.w * uneven.y);
			if (BottomTransform != null)
			{
				BottomTransform.localScale = new Vector3(uneven.x, uneven.y, 1f);
			}
		}
	}
}
