/*
 * A singleton registry of AudioSlots keyed by name. On its first Init it collects the child slots,
 * restores each one from PlayerPrefs and registers it under its GameObject name. Names that are
 * requested later but not registered get a new child slot created on demand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class AudioSlotManager : Singleton<AudioSlotManager>
	{
		private AudioSlotDictionary audioSlots = new AudioSlotDictionary();
		bool initialized = false;

		protected override void Init()
		{
			base.Init ();
			// The flag keeps the scan of child slots to a single pass.
			if (initialized){
				return;
			}

			AudioSlot[] channels = GetComponentsInChildren<AudioSlot>();
			foreach (AudioSlot channel in channels)
			{
				channel.LoadChannel();
				audioSlots.Add(channel.gameObject.name, channel);
			}
			initialized = true;
		}

		public AudioSlot GetAudioSlot(string slotName){
			AudioSlot slot = null;
			if (!audioSlots.TryGetValue(slotName, out slot)){ //Not specified yeat creating new one
				// A slot created here is not restored from PlayerPrefs, unlike the slots found in
				// Init.
				slot = gameObject.CreateChildComponent(typeof(AudioSlot), slotName) as AudioSlot;
				slot.slotName = slotName;
				audioSlots.Add(slotName, slot);
			}
			return slot;
		}

		//fades all channels that are not inside the exception list to the specified targetVolume
		public void FadeAllSlotsExcept(float time, float targetVolume, List<string> exceptions){
			Dictionary<string, AudioSlot> copyDict = audioSlots.ToDictionary();
			foreach (KeyValuePair<string, AudioSlot> entry in copyDict)
			{
				// Exceptions are matched against dictionary keys: GameObject names for slots found
				// in Init, and requested names for slots created later.
				if (!exceptions.Contains(entry.Key)){ //fade
					entry.Value.Fade(time, targetVolume);
				}
			}		
		}
	}
}
