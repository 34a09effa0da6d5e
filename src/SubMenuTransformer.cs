/*
 * Base class for submenus. SetupSubMenu resets the scroll panel, sizes the background, anchors the
 * width to NavBarButton, destroys the old grid children and sets the tween and cell sizes. It then
 * calls FillGrid and Center, which subclasses override.
 */
using UnityEngine;

namespace WelreNia
{
	public class SubMenuTransformer : TBBase 
	{
		public UIGrid grid;
		public TweenPosition tween;
		public UIWidget backgroundWidget;
		public UIScrollView scrollView;
		public TCAnchorOrder anchorOrder;
		public TCCenterOnChild centerOnChild;

		public GameObject NavBarButton;
		public TCAnchor WidthAnchor;

		private UIPanel subMenuPanel;

		public float menuHeight = 200f;
		public float cellWidth = 200f;
		public float cellHeight = 200f;
		
		public virtual void SetupSubMenu()
		{
			if(centerOnChild)
			{
				centerOnChild.childs.Clear();
			}
			
			if(scrollView.panel != null)
			{
				subMenuPanel = scrollView.panel;				
			}

		    if (subMenuPanel != null)
		    {
		        subMenuPanel.clipOffset = Vector2.zero;
		    }
		    
		    backgroundWidget.height = (int)menuHeight;
			
			WidthAnchor.container = NavBarButton;
			anchorOrder.RePosition();
			
			// The loop relies on NGUITools.Destroy detaching each child at once, so childCount
			// falls.
			while(grid.transform.childCount > 0)
			{
				NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
			}
			// The tween slides the menu by its height; a menuHeight of 200 moves it to y -200.
			tween.to = new Vector3(0, -menuHeight, 0);
			
			grid.cellWidth = cellWidth;
			grid.cellHeight = cellHeight;
			
			FillGrid();
			
			grid.repositionNow = true;
			grid.Reposition();
			scrollView.ResetPosition();
			grid.Reposition();
			
			Center();
		}
		
		protected virtual void FillGrid()
		{			
		}
		
		protected virtual void Center()
		{			
		}
	}
}
