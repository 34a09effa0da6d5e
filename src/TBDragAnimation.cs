/*
 * Lets the user scrub another animation, baseAnim, by dragging. Each drag movement steps the
 * shared controller's time forward or back by one time slot. SearchDirection picks the sign of the
 * step from the path tangent on screen, and baseAnim.ClampToPerpendicular shortens the step so the
 * node stops where the path turns across the drag. Play, pause and stop switch the helper's
 * dragging on and off.
 */
using UnityEngine;

namespace WelreNia
{
	public class TBDragAnimation : TBBaseAnimation
	{
		public DragHelper dragHelper;
		public TBBaseAnimation baseAnim;
		TimeSlot timeSlot;

		private Vector3 dragAnchorDelta = Vector3.zero;
		
		public TBDragAnimation() : base()
		{
			
		}

		protected override void Init ()
		{
			base.Init ();
			dragHelper.dragedAnimations.Add(this);
		}

		public override void OnPlay ()
		{
			base.OnPlay ();
			timeSlot = this.AnimController.GetTimeSlot();
			if(AnimController.usePhysic == false)
				AnimController.SetAnimationProgress(AnimController.delay.delayTime,true);
			this.dragHelper.ActivateDragging(true);
		}

		public override void OnStop()
		{
			base.OnStop();
			this.dragHelper.ActivateDragging(false);
		}

		public override void OnPause(bool paused)
		{
			base.OnPause(paused);
			if(paused==true)
				this.dragHelper.ActivateDragging(false);
			else this.dragHelper.ActivateDragging(true);
		}

		public override void DragStartStopped(bool dragStarted, Vector3 intialClickPosition)
		{
			base.DragStartStopped(dragStarted, intialClickPosition);
			// Keeps the offset between the dragged object and the first touch, so later drag
			// points are shifted by it and the object does not jump under the finger.
			dragAnchorDelta = dragHelper.transform.position - intialClickPosition;
		}

		/// <summary>
		/// Both screen vectors are negated, so the dot has the sign of the on-screen tangent
		/// against the direction to the drag point. It returns true when the point lies ahead along
		/// the path, false when it lies behind, and null when the two are within
		/// perpendicularPrecision of perpendicular.
		/// </summary>
		private bool? SearchDirection(Vector3 direction)
		{
			Vector3 tangent = baseAnim.TangentAtTime(AnimController.CurrentTime());

			bool? direct = null;
            Camera cam = MireVio.Instance.ReaderCamera;

			Vector3 currentPos = dragHelper.myTransform.position;

			Vector3 screenPos = cam.WorldToScreenPoint(currentPos);
			Vector3 screenDirection = cam.WorldToScreenPoint(direction);
			Vector3 screenTangentTest = screenPos - cam.WorldToScreenPoint(tangent.normalized + currentPos);

			float screenTestDot = Vector3.Dot (screenTangentTest.normalized, (screenPos - screenDirection).normalized);



			if(screenTestDot > VectorExtensions.perpendicularPrecision)
				direct = true;
			else if(screenTestDot < -VectorExtensions.perpendicularPrecision)
				direct = false;

			return direct;
		}

		public override void DragUpdated(Vector3 clickedPosition)
		{
			bool dragDirection = true;

			base.DragUpdated(clickedPosition);
			if(baseAnim==null)
				return;

			clickedPosition += dragAnchorDelta;

			bool? dir = true;
			dir = SearchDirection(clickedPosition);
			if(dir != null)
			{
				float currentTime = AnimController.CurrentTime();
				float targetTime = currentTime;
				
				// Example: at time 1.0 with a deltaTime of 0.04, a drag ahead asks for 1.04 and a
				// drag behind asks for 0.96.
				if((bool)dir == dragDirection && dir != null)
					targetTime += timeSlot.deltaTime;
				else targetTime -= timeSlot.deltaTime;
				
				if(targetTime<0.0f)
					targetTime=0.0f;

				targetTime = baseAnim.ClampToPerpendicular(clickedPosition, currentTime, targetTime);
				AnimController.SetAnimationProgress(targetTime, true);
			}
		}
	}
}
