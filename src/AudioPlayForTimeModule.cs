/*
 * Makes a sibling AudioSourceController's clip repeat until a total time of clip length times loop
 * has passed. Time is counted from a named TimeSlot's deltaTime each frame. Play takes a snapshot
 * of the clip length. Update then restarts the controller at the end of each pass, carrying the
 * overshoot into the new pass. When the total is reached, it stops the controller and reports the
 * clip as finished.
 */
using UnityEngine;

namespace WelreNia
{
	public class AudioPlayForTimeModule : TBBase {
		public string timeSlotName = "Default";

		public float clipLength = 0;
		public float totalPlayTime = 0;
		/// <summary>
		/// This is a pass count. A value of 0 makes totalPlayTime 0, and the stop check then never
		/// fires, so playing continues without end.
		/// </summary>
		public float loop = 0;
		bool isPlaying = false;

		AudioSourceController controller;

		TimeSlot timeSlot;
		float playingTime = 0;
		float playingCumulatedTime = 0;

		public bool IsPlaying(){
			return isPlaying;
		}

		protected override void Init()
		{
			base.Init ();
			if (controller==null){
				controller = GetComponent<AudioSourceController>();
			}
			timeSlot = controller.GetTimeSlot(timeSlotName);
			SetStartingValues();
			playingTime = 0;
			playingCumulatedTime = 0;
		}

		public void Play(){
			SetStartingValues();
			isPlaying = true;
		}

		void SetStartingValues(){
			EnsureInitialized();
			// Lengths are not refreshed while playing, so a Play call during playback keeps the
			// current totals.
			if (controller && !isPlaying){
				clipLength = controller.GetClipLength();
				totalPlayTime = clipLength*loop;
			}
		}

		public void Stop(){
			isPlaying = false;
			playingTime = 0;
			playingCumulatedTime = 0;
		}

		void CheckPlayLoop ()
		{
			EnsureInitialized();
			if (controller && isPlaying && !controller.IsPaused()){
				float dt = timeSlot.deltaTime;
				playingTime += dt;
				playingCumulatedTime += dt;
				if (playingCumulatedTime >= totalPlayTime && totalPlayTime != 0){
					Stop();
					controller.Stop();
					controller.AudioFinished();
				} else if (playingTime >= clipLength){
					// For example, with clipLength 2 and playingTime 2.03, the next pass starts at
					// 0.03 s.
					float overflow = playingTime-clipLength;
					playingTime = 0;
					controller.Play(overflow, true);
				}
			}
		}

		// Update is called once per frame
		void Update () {
			CheckPlayLoop();
		}			
	}
}
