using UnityEngine;

namespace WelreNia
{
	/// <summary>
	/// Should autocenter a scrollview on the active page
	/// </summary>
	public class TCCenterOnChild : MonoBehaviour 
	{
		public UIScrollView scrollView;
		public UIPanel ScrollViewPanel;
		public System.Collections.Generic.List<Transform> childs;
		public int previousChild;
		public int currentChild;
		public bool adjustedForNewReader = false;
		
		[ContextMenu("Center")]
		public void Center()
		{
			if(scrollView && childs.Count > 0)
			{
				// Jumps to the previous child, then springs to the current one, so the move always
				// animates from the previous child.
				Vector3 prev = GetPositionToScrollTo(scrollView, previousChild);
				//Instantly set the position to previous child
				ScrollViewPanel.transform.localPosition = prev;
				Vector2 co = ScrollViewPanel.clipOffset;
				// The panel move is offset in clipOffset so the clip region follows the content.
				co.x -= prev.x;
				co.y -= prev.y;
				ScrollViewPanel.clipOffset = co;

				//Smoothly move to the current child
				Vector3 position = GetPositionToScrollTo(scrollView, currentChild);
				SpringPanel.Begin(ScrollViewPanel.cachedGameObject, position, 6.0f);
			}
		}
		
		private Vector3 GetPositionToScrollTo(UIScrollView scrollView, int navigationItemIndex)
		{
			// childs[0] is the fallback target, which Center guarantees exists.
			Vector3 position = childs[0].position;
			
			Bounds childBounds = NGUIMath.CalculateRelativeWidgetBounds(childs[navigationItemIndex], false);
			
			//let's use max x value for simplicity and intuitivity
			Bounds scrollViewBounds = scrollView.bounds;
			// The content width beyond the visible clip width. At zero or less there is nothing to
			// scroll, and the first child's position is kept.
			float maximumScroll = scrollViewBounds.size.x - ScrollViewPanel.baseClipRegion.z;
			//Cannot scroll to the end of the drag panel if requested position is less than half the child panel width from the end
			if(maximumScroll > float.Epsilon){
				
				float childRight = childs[navigationItemIndex].localPosition.x + childBounds.max.x;
				if(adjustedForNewReader){
					childRight = childs[navigationItemIndex].localPosition.x + childBounds.extents.x;
				}
				// A child ending in the first half of the view snaps the scroll to the start.
				if(childRight < ScrollViewPanel.baseClipRegion.z / 2f){
					position = ScrollViewPanel.cachedTransform.TransformPoint(childs[0].localPosition + new Vector3(childBounds.min.x, 0, 0));
				}else{
					// Centres the child in the view unless that would pass maximumScroll, in which
					// case the target is clamped to it.
					if(childs[navigationItemIndex].localPosition.x - ScrollViewPanel.width/2f + childBounds.size.x/2f + childBounds.min.x < maximumScroll){
						position = childs[navigationItemIndex].localPosition;
						position.x = position.x - ScrollViewPanel.width/2f + childBounds.size.x/2f + childBounds.min.x;
						position = ScrollViewPanel.cachedTransform.TransformPoint(position);
					}else{
						position = new Vector3(maximumScroll, position.y, position.z);
						position = ScrollViewPanel.cachedTransform.TransformPoint(position);
					}
				}
			}
			
			// Negated because the panel moves opposite to the content.
			Vector3 localPosition = -ScrollViewPanel.cachedTransform.InverseTransformPoint(position);
			
			//Preserve coordinates of dimensions which do not change scroll panel position
			if(!scrollView.canMoveHorizontally){
				localPosition.x = ScrollViewPanel.cachedTransform.localPosition.x;
			}
			if(!scrollView.canMoveVertically){
				localPosition.y = ScrollViewPanel.cachedTransform.localPosition.y;
			}
			
			return localPosition;
		}
	}
}
