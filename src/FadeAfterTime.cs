/*
 * After Reset, leaves the widget at originalColor for timeLimit seconds, then blends it to
 * targetColor over fadeTimeLimit seconds, counting time with the named TimeSlot's deltaTime.
 */
using UnityEngine;

namespace WelreNia
{
	public class FadeAfterTime : TBBase 
	{
		public string timeSlotName = System.String.Empty;
		public UIWidget Widget;
		public float timeLimit = 1.0f;
		public float fadeTimeLimit = 1.0f;
		public Color targetColor = Color.clear;
		public Color originalColor = Color.white;

		public bool startOnAwake;
		
		private TimeSlot timeSlot;
		private float currentTime;
		private float fadeTime;
		
		protected override void Init()
		{
			base.Init();
			this.timeSlot = Singleton<TimeSettings>.Instance.GetTimeSlot(this.timeSlotName);
			
			if (this.startOnAwake)
			{
				this.Reset();
			}
			else
			{
				// Puts both counters past their limits, so Update paints targetColor every frame
				// until Reset is called.
				this.currentTime = this.timeLimit + 1.0f;
				this.fadeTime = this.fadeTimeLimit + 1.0f;
			}
		}
		
		public void Reset()
		{
			currentTime = 0.0f;
			fadeTime = 0.0f;
			Widget.color = this.originalColor;
		}
		void Update()
		{
			if(currentTime < timeLimit)
			{
				currentTime += this.timeSlot.deltaTime;
				return;
			}
			else if(fadeTime < fadeTimeLimit)
			{
				fadeTime += timeSlot.deltaTime;
				// With a 1 s fade, 0.5 s in gives the midpoint color. The last step can push t
				// past 1, which Lerp clamps.
				Color newColor = Color.Lerp(originalColor, targetColor, fadeTime / fadeTimeLimit);
				Widget.color = newColor;
			}
			else
			{
				Widget.color = targetColor;
			}
			
		}
	}
}
