/*
 * Moves an NGUI scroll view's content by spring animation while locking out user scrolling.
 * ReSized records the panel, the scroll view and the base local position. ScrollTo computes an
 * offset that centres a given height and springs to it. StartAutoScrolling disables dragging and
 * the vertical scroll bar's colliders and springs to the base position or the last offset, and
 * StopAutoScrolling re-enables them. Each public action does nothing while the component is
 * disabled.
 */
using UnityEngine;

namespace WelreNia
{
    public class TextAutoScroll : TBBase
    {
        private UIPanel panel;
        private UIScrollView scrollView;
        private Vector3 scrollTo = Vector3.zero;
        [SerializeField]
        private Vector3 original = Vector3.zero;

        protected override void Init()
        {
            base.Init();
            // Takes the starting local position as the base that every offset is added to.
            ReSized(myTransform.localPosition);
        }

        public void ReSized(Vector3 newOriginalPosition)
        {
            panel = GetComponent<UIPanel>();
            scrollView = GetComponent<UIScrollView>();
            original = newOriginalPosition;
        }

        public void StartAutoScrolling(bool springToBeginning)
        {
            if (!enabled) return;

            var dragScrollViews = GetComponentsInChildren<UIDragScrollView>(true);
            foreach (var dragScrollView in dragScrollViews)
                dragScrollView.enabled = false;

            var scrollBarColliders = scrollView.verticalScrollBar.GetComponentsInChildren<Collider>(true);
            foreach (var scrollBarCollider in scrollBarColliders)
                scrollBarCollider.enabled = false;

            if (springToBeginning)
            {
                SpringPanel.Begin(gameObject, original, 13f).strength = 8f;
            }
            else
            {
                SpringPanel.Begin(gameObject, original + scrollTo, 13f).strength = 8f;
            }
        }

        public void StopAutoScrolling()
        {
            if (!enabled) return;

            var dragScrollViews = GetComponentsInChildren<UIDragScrollView>(true);
            foreach (var dragScrollView in dragScrollViews)
                dragScrollView.enabled = true;

            var scrollBarColliders = scrollView.verticalScrollBar.GetComponentsInChildren<Collider>(true);
            foreach (var scrollBarCollider in scrollBarColliders)
                scrollBarCollider.enabled = true;
        }

        public void ScrollTo(float position)
        {
            if (!enabled) return;

            var bounds = NGUIMath.CalculateRelativeWidgetBounds(myTransform);
            // Content no taller than the panel is not scrolled and keeps the previous offset.
            if (bounds.size.y <= panel.height) return;

            scrollTo.y = position;
            // Centres the requested position, clamped between 0 and the content overflow. Example:
            // for a panel 400 high and content 1000 high, position 150 gives 0, 300 gives 100, and
            // 900 gives 600.
            if (scrollTo.y < panel.height / 2)
                scrollTo.y = 0;
            else
            {
                var maxY = bounds.size.y - panel.height;
                var screenY = scrollTo.y - panel.height / 2;
                scrollTo.y = screenY > maxY ? maxY : screenY;
            }
            SpringPanel.Begin(gameObject, original + scrollTo, 13f).strength = 8f;
        }
    }

}
