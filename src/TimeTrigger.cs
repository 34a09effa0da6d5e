/*
 * Once StartTimer is called, adds the TimeSlot's deltaTime every frame and fires the trigger when
 * timeLimit is reached. Disabling the object stops the timer and resets it.
 */
using TigerForge;

namespace WelreNia
{
	public class TimeTrigger : BaseTrigger 
	{
		public float timeLimit = 1.0f;
		public string timeSlot = string.Empty;
		
		private TimeSlot slot;
		private float time;
		
		private bool running;
		
		private void OnDisable()
		{
			StopTimer();
		}
		
		public bool IsRunning()
		{
			return running;
		}
		
		public void StartTimer(bool restart = false)
		{
			// A running timer is restarted from zero only when restart is true.
			if(running && !restart)
			{
				return;
			}
			
			if(slot == null)
			{
				slot = TimeSettings.Instance.GetTimeSlot(timeSlot);
			}
			time = 0.0f;
			if(UnityEngine.Application.isEditor)
			{
				gameObject.name = gameObject.name + " (RUNNING)";
			}
			
			running = true;
		}
		
		public void StopTimer()
		{
			time = 0.0f;
			if(UnityEngine.Application.isEditor && running)
			{
				// Strips the 10-character suffix that StartTimer appended; checking running avoids
				// trimming a name that has no suffix.
				gameObject.name = gameObject.name.Remove(gameObject.name.Length - 10); //remove " (RUNNING)"
			}
			
			running = false;
		}
		
		private void TimerEnded()
		{
			StopTimer();
			Ignition();
		}
		
		private void Update()
		{
			if(running)
			{
				time += slot.deltaTime;
				
				if(time >= timeLimit)
				{
					TimerEnded();
				}
			}
		}
	}
}
