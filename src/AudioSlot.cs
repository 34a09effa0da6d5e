/*
 * A named volume and mute channel that is saved to PlayerPrefs and pushes every change to
 * observers through UpdateObserver. Fade turns a target volume and a duration into a rate per
 * second. Update applies that rate with the slot's TimeSlot deltaTime and snaps to the target once
 * it is reached or passed.
 */
using System;
using UnityEngine;

namespace WelreNia
{
	public class AudioSlot : TBBase {
		public System.Action UpdateObserver;

		public string timeSlotName = "Default";
		public string slotName = "Default";

		private float volume = 1;
		private bool isMuted = false;
		float volumeDelta = 0;
		float targetVolume = 0;
		TimeSlot timeSlot;

		public void SetMute(bool value)
		{
			isMuted = value;
			InformControllers();
		}

		public bool IsMuted()
		{
			return isMuted;
		}

		public float SetVolume(float value)
		{
			volume = value;
			InformControllers();
			return volume;
		}

		public float GetVolume()
		{
			return volume;
		}

		protected override void Init()
		{
			base.Init();
			volumeDelta = 0;
			timeSlot = Singleton<TimeSettings>.Instance.GetTimeSlot(timeSlotName);
		}

		public void SaveSlot()
		{
			PlayerPrefs.SetFloat("AudioSlot_Volume_" + slotName, GetVolume());
			// Mute is stored as bool.ToString(), that is "True" or "False", which are the exact
			// strings LoadChannel compares against.
			PlayerPrefs.SetString("AudioSlot_Mute_" + slotName, IsMuted().ToString());
		}

		public void LoadChannel()
		{
			// Stored text other than those two strings leaves the mute state unchanged.
			string savedMuted = PlayerPrefs.GetString("AudioSlot_Mute_" + slotName, "False");

			if (savedMuted == "True")
			{
				SetMute(true);
			}

			if (savedMuted == "False")
			{
				SetMute(false);
			}

			SetVolume(PlayerPrefs.GetFloat("AudioSlot_Volume_" + slotName, 1));
		}

		void InformControllers()
		{
			if (UpdateObserver != null)
			{
				UpdateObserver();
			}
		}

		public void Fade(float time, float targetVolume){
			if (time == 0){ //no fading
				SetVolume(targetVolume);
				this.targetVolume = targetVolume;
				volumeDelta = 0;
				return;
			}

			this.targetVolume = targetVolume;
			// For example, going from 1 to 0.2 over 2 s gives -0.4 per second.
			volumeDelta = (targetVolume - GetVolume())/time;
		}

		public bool isFading(){
			return volumeDelta != 0;
		}

		void Fading(){
			if (volumeDelta != 0){
				float steppedVolume = SetVolume(GetVolume() + volumeDelta*timeSlot.deltaTime);
				// The comparison follows the direction of travel, so an overshoot in either
				// direction ends the fade at the exact target.
				if ((volumeDelta < 0 && steppedVolume <= targetVolume) || (volumeDelta > 0 && steppedVolume >= targetVolume)){
					volumeDelta = 0;
					SetVolume(targetVolume);
				}
			}		

		}

		private void Update()
		{
			Fading();
		}
	}
}
