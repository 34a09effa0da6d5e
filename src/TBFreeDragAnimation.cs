/*
 * Drags a node freely inside a rectangle or a circle around where it stood when play began, and
 * can also scale it by pinching. OnPlay captures the center, turns the limits into world units
 * with the UI root's scale, and enables the helpers. DragUpdated shifts each touch point by the
 * grab offset and clamps it into the shape. The pinch helper is joined only when minPinch is below
 * maxPinch, and pinch steps add to a factor that scales the unpinched size.
 */
using UnityEngine;

namespace WelreNia
{
	public class TBFreeDragAnimation : TBBaseAnimation
	{
		public DragHelper dragHelper;
		public FreeDragPinchHelper pinchHelper;
		
		public int up = 100;
		public int down = 100;
		public int right = 100;
		public int left = 100;
		public int radius = 100;
		public float minPinch = 1f;
		public float maxPinch = 1f;
		public Shape shape;
		
		private Vector3 centerPosition = Vector3.zero;
		private Transform root;
		private float upLimit, downLimit, rightLimit, leftLimit, radiusLimit;
		private Vector3 originalLocalScale = Vector3.one;
		private float currentPinchFactor = 1f;
		private Vector3 dragAnchorDelta = Vector3.zero;

		public TBFreeDragAnimation() : base()
		{
		}

		protected override void Init ()
		{
			base.Init();
			dragHelper.dragedAnimations.Add (this);
			// With the default limits of 1 and 1, no pinch helper is added or registered.
			if (minPinch < maxPinch) {
				if (pinchHelper == null) {
					pinchHelper = dragHelper.gameObject.GetOrAddComponent<FreeDragPinchHelper> ();
				}
				if (!pinchHelper.freeDragAnimations.Contains (this)) {
					pinchHelper.freeDragAnimations.Add (this);
				}
			}
			if (root == null) {
				root = this.gameObject.GetComponentInParent<UIRoot> ().transform;
			}
		}

		public override void OnPlay ()
		{
			base.OnPlay ();
			centerPosition = dragHelper.myTransform.position;
			// The limits are multiplied by the root's scale. For example, up = 100 with a root y
			// scale of 0.0025 gives 0.25 world units above the center.
			upLimit = root.localScale.y * up;
			downLimit = root.localScale.y * down;
			rightLimit = root.localScale.x * right;
			leftLimit = root.localScale.x * left;
			radiusLimit = root.localScale.y * radius;
			dragHelper.ActivateDragging (true);
			if (pinchHelper) {
				// Scale is captured again on each play, with the current pinch factor taken out, so
				// pinch factors always multiply the unpinched scale.
				if (currentPinchFactor != 0f) {
					originalLocalScale = pinchHelper.myTransform.localScale / currentPinchFactor;
				}
				pinchHelper.ActivatePinching (true);
			}
		}

		public override void OnStop()
		{
			base.OnStop ();
			dragHelper.ActivateDragging(false);
			if (pinchHelper) {
				pinchHelper.ActivatePinching (false);
			}
			// Stopping puts the node back at its original scale, so no pinch factor is left in it.
			currentPinchFactor = 1f;
		}

		public override void OnPause(bool paused)
		{
			base.OnPause (paused);
			if (paused) {
				dragHelper.ActivateDragging(false);
				if (pinchHelper) {
					pinchHelper.ActivatePinching (false);
				}
			} else {
				// Resuming runs OnPlay, so the center and limits are taken again from where the
				// node stands at that moment.
				OnPlay ();
			}
		}

		public void OnClickedPinching(bool startedPinching)
		{
		}

		public override void DragStartStopped(bool dragStarted, Vector3 intialClickPosition)
		{
			base.DragStartStopped(dragStarted, intialClickPosition);
			// The offset from the touch to the object is kept so the grabbed point, not the
			// object's center, follows the finger.
			dragAnchorDelta = dragHelper.transform.position - intialClickPosition;
		}

		public override void DragUpdated(Vector3 clickedPosition)
		{
			base.DragUpdated(clickedPosition);
			clickedPosition += dragAnchorDelta;
			Vector3 validPosition = clickedPosition;

			if (shape == Shape.Rectangle) {
				validPosition.x = Mathf.Clamp (clickedPosition.x, centerPosition.x - leftLimit, centerPosition.x + rightLimit);
				validPosition.y = Mathf.Clamp (clickedPosition.y, centerPosition.y - downLimit, centerPosition.y + upLimit);
			} else if (shape == Shape.Circle) {
				// Distance ignores z, so the circle lies in the x-y plane. A point beyond the
				// radius is pulled back along the line to the center, and its z is reset to the
				// center's.
				float distance = Vector3.Distance (new Vector3 (centerPosition.x, centerPosition.y, 0), new Vector3 (clickedPosition.x, clickedPosition.y, 0));
				if (distance > radiusLimit) {
					validPosition = centerPosition + (clickedPosition - centerPosition).normalized * radiusLimit;
					validPosition.z = centerPosition.z;
				}
			}
			// The position goes through the node when there is one, otherwise it is set straight
			// on the transform.
			if (dragHelper.node != null) {
				dragHelper.node.SetGlobalPosition (validPosition);
			} else {
				dragHelper.myTransform.position = validPosition;
			}
		}

		public void DoPinchingAnimation(float factor)
		{
			// Steps add rather than multiply: a factor of 1.0 plus a step of 0.2, within a range
			// of 1 to 2, gives 1.2, and the node's scale becomes 1.2 times the captured original.
			currentPinchFactor = Mathf.Clamp (currentPinchFactor + factor, minPinch, maxPinch);
			pinchHelper.myTransform.localScale = originalLocalScale * currentPinchFactor;
		}
	}
}
