/*
 * Links a sibling AudioSourceController to a named AudioSlot. It subscribes to the slot's
 * UpdateObserver, copies mute and volume into the controller whenever the slot changes, and
 * unsubscribes on destroy.
 */
using UnityEngine;

namespace WelreNia
{
	public class AudioSlotObserverModule : TBBase
	{
		public string audioSlotName = "Default";
		AudioSlot audioSlot;
		AudioSourceController controller;

		public float GetMaxVolume(){
			EnsureInitialized();
			// With a controller but no slot yet, full volume 1 is reported.
			if (audioSlot == null && controller){ //for preview inspector mode
				return 1;
			}
			return audioSlot.GetVolume();
		}



		bool initialized = false;

		protected override void Init()
		{
			base.Init();
			if (initialized){
				return;
			}
			// GetAudioSlot creates the slot if it is missing, so audioSlot is always set after
			// Init.
			audioSlot = Singleton<AudioSlotManager>.Instance.GetAudioSlot(audioSlotName);
			audioSlot.UpdateObserver += SetToSlotValues;

			controller = GetComponent<AudioSourceController>();
			initialized = true;
		}

		public void SetToSlotValues()
		{
			EnsureInitialized();
			if (controller)
			{
				controller.SetMute(audioSlot.IsMuted());
				controller.UpdateVolume();
			}
		}

		private void OnDestroy()
		{
			if (audioSlot)
			{
				audioSlot.UpdateObserver -= SetToSlotValues;
			}
		}
	}
}
