/*
 * Base component for one animated value: the controller calls these virtual hooks for playback,
 * and subclasses override the ones they need; the defaults do nothing or return zero.
 */
using UnityEngine;

namespace WelreNia
{
	public class TBBaseAnimation : TBBase
    {
        public TBAnimationController AnimController;

        public virtual void ResetRepetion(bool toEnd = false) {}
		/// <summary>
		/// Receives the controller's frame and its time inside the current repetition on every
		/// update and seek.
		/// </summary>
		public virtual void UpdateValue(int currentFrame, float currentTime) {}

		public virtual Vector3 PositionAtFrame(int frame)
		{
			return Vector3.zero;
		}
		public virtual Vector3 PositionAtTime(float time)
		{
			return Vector3.zero;
		}
		public virtual Vector3 GlobalPositionAtTime(float time)
		{
			return Vector3.zero;
		}
		public virtual Vector3 TangentAtFrame(int frame)
		{
			return Vector3.zero;
		}
		public virtual Vector3 TangentAtTime(float time)
		{
			return Vector3.zero;
		}
		/// <summary>
		/// The default returns 0.
		/// </summary>
		public virtual float ClampToPerpendicular(Vector3 touchDirection, float currentTime, float targetTime)
		{
		    return 0f;
		}
		
		// called from TBAnimationController
		public virtual void OnFinished() {}
		public virtual int KeyFrameCount() { return 0; }
		public virtual void OnPlay() {}
		public virtual void OnStop() {}
		public virtual void OnPause(bool paused) {}

		public virtual int HighestKeyframeIndex() { return 0; }

		public virtual void DragStartStopped(bool dragStarted, Vector3 intialClickPosition) {}
		public virtual void DragUpdated(Vector3 clickedPosition) {}

		/// <summary>
		/// Called after a seek with the time inside the current repetition.
		/// </summary>
		public virtual void SeekMovieTo( float time){}
	}
}
