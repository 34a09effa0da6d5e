/*
 * Mutes or unmutes an audio slot from the shared AudioSlotManager, chosen by a predefined name or
 * by audioSlotName for Custom.
 */
using UnityEngine;

namespace WelreNia
{
	public class MuteAudioSlotCommand : Command
	{
		public AudioSlots predefined = AudioSlots.Custom;
		public string audioSlotName = string.Empty;
		public bool mute = false;

		protected override void Execute(Parameter parameter)
		{
			base.Execute(parameter);

			AudioSlot slot = null;

			switch (predefined)
			{
				case AudioSlots.Background:
					slot = Singleton<AudioSlotManager>.Instance.GetAudioSlot("Background");
					break;
				case AudioSlots.Speaker:
					slot = Singleton<AudioSlotManager>.Instance.GetAudioSlot("Speaker");
					break;
				case AudioSlots.Custom:
					slot = Singleton<AudioSlotManager>.Instance.GetAudioSlot(audioSlotName);
					break;
				default:
					break;
			}

			// If no slot is found, nothing is muted and the command still completes with success.
			if (slot)
			{
				slot.SetMute(mute);
			}

			Complete(true);
		}
	}
}
