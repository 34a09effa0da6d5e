/*
 * Counts a delay in the time of a TimeSlot, the "BookTime" slot by default. When the delay runs
 * out, it notifies a TBAnimationController, AudioSourceController or ChangeSceneCommand on the
 * same object. A currentWaitingTime of -1 means stopped.
 */
using UnityEngine;

namespace WelreNia
{
	public class Delay : TBBase
	{
		[SerializeField]
		private float currentWaitingTime = -1f;
		private bool isWaiting;

		public float delayTime;
		public TimeSlot timeSlot;

		protected override void Init()
		{
			base.Init();

			if (timeSlot == null)
			{
				timeSlot = Singleton<TimeSettings>.Instance.GetTimeSlot("BookTime");
			}
		}

		public bool IsWaiting()
		{
			if (isWaiting)
			{
				// A stopped delay (-1) or a time outside the range counts as not waiting.
				return currentWaitingTime >= 0f && currentWaitingTime < delayTime;
			}

			return false;
		}

		public bool HasDelay()
		{
			return delayTime > 0f;
		}

		public void StartDelayFromBeginning()
		{
			SetProgress(0f, true);
		}

		public void StopDelay()
		{
			isWaiting = false;
			currentWaitingTime = -1f;
		}

		public void SetProgress(float time, bool activateDelay)
		{
			// Times outside 0 to delayTime are ignored; with delayTime 0, only 0 is accepted.
			if (time >= 0f && time <= delayTime)
			{
				currentWaitingTime = time;
				isWaiting = activateDelay;
			}
		}

		public float GetCurrentTime()
		{
			return currentWaitingTime;
		}

		private void DelayFinished(float deltaTime)
		{
			TBAnimationController tbAnim = GetComponent<TBAnimationController>();

			if (tbAnim)
			{
				tbAnim.DelayFinished(deltaTime);
			}

			AudioSourceController audioAnim = GetComponent<AudioSourceController>();

			if (audioAnim)
			{
				audioAnim.DelayFinished(deltaTime);
			}

			ChangeSceneCommand changeAnim = GetComponent<ChangeSceneCommand>();

			if (changeAnim)
			{
				changeAnim.DelayFinished();
			}
		}

		private void Update()
		{
			if (isWaiting)
			{
				currentWaitingTime += timeSlot.deltaTime;
				if (currentWaitingTime >= delayTime)
				{
					isWaiting = false;
					// The overshoot is passed on: delayTime 2 and a total of 2.05 hand 0.05 to the
					// listeners.
					DelayFinished(currentWaitingTime - delayTime);
				}
			}
		}
	}
}
