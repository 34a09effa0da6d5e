/*
 * Records the scroll bar's value whenever a drag on the scroll view ends.
 */
using UnityEngine;

namespace WelreNia
{
	public class ScrollViewPositionSaver : TBBase 
	{
		public UIScrollView scrollView;
		public UIProgressBar scrollBar;
		public float currentScrollPosition;
		
		protected override void Init()
		{
			base.Init();
			this.scrollView.onDragFinished += new UIScrollView.OnDragNotification(OnDragFinished);
		}
		
		void OnDragFinished()
		{
			// Without a scroll bar, the previous value is kept.
			if (this.scrollBar)
			{
				this.currentScrollPosition = this.scrollBar.value;
			}
		}
	}
}
