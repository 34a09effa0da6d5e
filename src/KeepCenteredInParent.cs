/*
 * Places its transform at the center of parentWidget, correcting for the widget's pivot. It
 * recomputes only when the widget's size or pivot changes.
 */
using UnityEngine;

namespace WelreNia
{
	public class KeepCenteredInParent : TBBase 
	{
		public UIWidget parentWidget;
		private int lastParentWidth;
		private int lastParentHeight;

		private Vector2 lastPivotOffset = Vector2.zero;
		public Vector2 anchor;

		public void Reposition()
		{
			lastParentWidth = parentWidget.width;
			lastParentHeight = parentWidget.height;
			lastPivotOffset = parentWidget.pivotOffset;
			// Example: pivot (0,0) on a 200x100 widget gives anchor (-0.5,-0.5) and position
			// (100,50). A centered pivot gives (0,0).
			anchor = parentWidget.pivotOffset - new Vector2(0.5f, 0.5f);

			float the_x = anchor.x * -lastParentWidth;
			float the_y = anchor.y * -lastParentHeight;
			myTransform.localPosition = new Vector3(the_x, the_y, 0);		
		}

		void Update()
		{
			if(parentWidget)
			{
				if(parentWidget.width != lastParentWidth || parentWidget.height != lastParentHeight || parentWidget.pivotOffset != lastPivotOffset)
				{
					Reposition();
				}
			}
		}


	}
}
